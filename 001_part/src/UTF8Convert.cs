/*
 * Rewrites a text file as UTF-8 with BOM and LF endings after detecting its encoding, returning
 * flags for each change made.
 */
using System.IO;
using System.Text;

public static class UTF8Convert
{
	public enum eResult
	{
		UnknownEncoding = -1,
		/// <summary>
		/// Implicitly 0, following -1, so it is the empty flag set the others OR into.
		/// </summary>
		AlreadyConverted,
		ChangeEncoding  = 0x01,
		AddBOM          = 0x02,
		ChangeLineEnd   = 0x04,
	}
	
	public static eResult Convert(string path)
	{
		// 判定はバイト列のまま行い（ISO-8859-1 は 1 バイトを 1 文字にする）、判定した文字コードで読み直す
		string sourceText = Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(path));
		Encoding enc = Clinks.Encode.GetCode(sourceText);
		// An undetected encoding leaves the file untouched.
		if (enc == null)
		{
			return eResult.UnknownEncoding;
		}
		sourceText = File.ReadAllText(path, enc);
		
		eResult result = eResult.AlreadyConverted;
		string changeText = sourceText.Replace("\r\n", "\n").Replace("\r", "\n");	// Old Macのもの用に改行コードをLFにそろえる
		
		if (enc != Encoding.UTF8)
		{
			result |= eResult.ChangeEncoding;
		}
		byte[] sourceBytes = File.ReadAllBytes(path);
		// A missing leading EF BB BF byte sequence means the BOM is absent.
		if (sourceBytes.Length < 3 || sourceBytes[0] != 0xEF || sourceBytes[1] != 0xBB || sourceBytes[2] != 0xBF)
		{
			result |= eResult.AddBOM;
		}
		if (!changeText.Equals(sourceText))
		{
			result |= eResult.ChangeLineEnd;
		}
		
		// The file is written only when at least one flag is set.
		if (result != eResult.AlreadyConverted)
		{
			File.WriteAllText(path, changeText, Encoding.UTF8);
		}
		
		return result;
	}
}
