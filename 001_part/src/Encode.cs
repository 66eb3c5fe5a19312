using System.Text;

namespace Clinks
{
	// 文字コード判定
	public static class Encode
	{
		// Unity の Mono は Shift_JIS を持つ。.NET ではコードページを登録して使えるようにする
		static Encode()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		}

		/// <summary>
		/// text はファイルのバイト列を 1 バイト 1 文字（ISO-8859-1）にしたもの。UTF-8 として正しければ UTF-8、
		/// そうでなく Shift_JIS として正しければ Shift_JIS、どちらでもなければ null（不明）を返す。
		/// </summary>
		public static Encoding GetCode(string text)
		{
			byte[] bytes = Encoding.GetEncoding("iso-8859-1").GetBytes(text);
			if (IsValid(new UTF8Encoding(false, true), bytes))
			{
				return Encoding.UTF8;
			}
			Encoding sjis = Encoding.GetEncoding("shift_jis", EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
			if (IsValid(sjis, bytes))
			{
				return sjis;
			}
			return null;
		}

		static bool IsValid(Encoding strict, byte[] bytes)
		{
			try
			{
				strict.GetString(bytes);
				return true;
			}
			catch (DecoderFallbackException)
			{
				return false;
			}
		}
	}
}
