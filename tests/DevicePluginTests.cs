using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DevicePluginTests : SceneTest
{
	[Fact]
	public void ClipboardTakesTextAndAnswersZeroNullThrows()
	{
		jp.melrolio.plugin.pptclipboard.PPTClipBoard.clipboardText = null;
		Assert.Contains("clipped: text", Log(() => PPTClipBoard.CopyStringToClipboard("text")));
		Assert.Equal("text", jp.melrolio.plugin.pptclipboard.PPTClipBoard.clipboardText);
		// A null string throws and must leave the text copied before in place.
		Assert.Throws<ArgumentNullException>(() => PPTClipBoard.CopyStringToClipboard(null));
		Assert.Equal("text", jp.melrolio.plugin.pptclipboard.PPTClipBoard.clipboardText);
	}

	[Fact]
	public void RemoteNotifyHandsTokenAndFailure()
	{
		string token = null, failure = null;
		PPTRemoteNotify.Init();
		PPTRemoteNotify.GetToken(f => failure = f, t => token = t);
		Assert.False(string.IsNullOrEmpty(token));
		Assert.Null(failure);
		// A failure reported with null must reach the callback as an empty string.
		GameObject.Find("(PPTRemoteNotify)").GetComponent<PPTRemoteNotify>().OnFailure(null);
		Assert.Equal("", failure);
		Assert.True(PPTRemoteNotify.EnableRemoteNotify());
	}

	[Fact]
	public void Utf8ConvertAddsBomAndLfOnlyOnce()
	{
		string path = Path.GetTempFileName(), sjis = Path.GetTempFileName();
		try
		{
			// The input mixes a CRLF pair and a lone CR; both become LF and a BOM is put in front,
			// giving the bytes checked below.
			File.WriteAllBytes(path, new byte[] { (byte)'a', 13, 10, (byte)'b', 13, (byte)'c' });
			Assert.Equal(UTF8Convert.eResult.AddBOM | UTF8Convert.eResult.ChangeLineEnd, UTF8Convert.Convert(path));
			var converted = new byte[] { 0xEF, 0xBB, 0xBF, (byte)'a', 10, (byte)'b', 10, (byte)'c' };
			Assert.Equal(converted, File.ReadAllBytes(path));
			// A second run reports AlreadyConverted and leaves the bytes as they are.
			Assert.Equal(UTF8Convert.eResult.AlreadyConverted, UTF8Convert.Convert(path));
			Assert.Equal(converted, File.ReadAllBytes(path));
			var shiftJis = new byte[] { 0x82, 0xA0, 13, 10 };
			File.WriteAllBytes(sjis, shiftJis);
			Assert.Equal(UTF8Convert.eResult.ChangeEncoding | UTF8Convert.eResult.AddBOM | UTF8Convert.eResult.ChangeLineEnd, UTF8Convert.Convert(sjis));
			Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF, 0xE3, 0x81, 0x82, 10 }, File.ReadAllBytes(sjis));
			// Bytes that read as neither encoding give UnknownEncoding and leave the file
			// unchanged.
			var unknown = new byte[] { 0x82, 0x20, 0xFF };
			File.WriteAllBytes(sjis, unknown);
			Assert.Equal(UTF8Convert.eResult.UnknownEncoding, UTF8Convert.Convert(sjis));
			Assert.Equal(unknown, File.ReadAllBytes(sjis));
		}
		finally
		{
			File.Delete(path);
			File.Delete(sjis);
		}
	}

	[Fact]
	public void WebMessageSplitsPathAndUnescapesArgs()
	{
		var message = new WebMediatorMessage("a?x=1&y=%20&z=%E3%81%82+");
		Assert.Equal("a", message.path);
		Assert.Equal("1", message.args["x"]);
		Assert.Equal(" ", message.args["y"]);
		Assert.Equal("\u3042 ", message.args["z"]);
		// A key with no equals sign gets an empty value, and the trailing ampersand adds no entry.
		message = new WebMediatorMessage("a?x&y=1&");
		Assert.Equal(2, message.args.Count);
		Assert.True("" == (string)message.args["x"] && "1" == (string)message.args["y"]);
		// Without a question mark the whole text is the path, even if it holds an equals sign.
		message = new WebMediatorMessage("b/c=1");
		Assert.Equal("b/c=1", message.path);
		Assert.Empty(message.args);
	}
}
