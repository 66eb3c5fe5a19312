// Stand-in for the Android clipboard plugin (Java class jp.melrolio.plugin.pptclipboard.PPTClipBoard).
// The device's clipboard is a static text that a run can read back.
using com.unity3d.player;

namespace jp.melrolio.plugin.pptclipboard
{
	public class PPTClipBoard
	{
		public static string clipboardText;

		public void PPTCopyStringToClipBoard(string text, string gameObjectName)
		{
			clipboardText = text;
			UnityPlayer.UnitySendMessage(gameObjectName, "OnPPTClipBoardCode", "0");
		}
	}
}
