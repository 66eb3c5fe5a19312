using System.Text;

namespace Clinks
{
	// 文字コード判定
	public static class Encode
	{
		/// <summary>
		/// Takes the text File.ReadAllText made of a file. ReadAllText reads UTF-8 and leaves U+FFFD for
		/// bytes that are not UTF-8, so such text gives null (unknown); any other text is UTF-8.
		/// </summary>
		public static Encoding GetCode(string text)
		{
			if (text.IndexOf('\uFFFD') >= 0)
			{
				return null;
			}
			return Encoding.UTF8;
		}
	}
}
