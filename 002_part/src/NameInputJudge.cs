/*
 * Checks a player name in three ways: whether it is only whitespace, whether it has characters
 * that need HTML escaping, and whether a listed word appears anywhere in it after lowercasing.
 */
using System.Linq;
using System.Net;

/// <summary>
/// 名前入力の判定
/// </summary>
public static class NameInputJudge
{
	// NGワード（小文字で比較）
	static readonly string[] ngWords = { "admin", "運営", "死ね", "fuck", "shit" };

	// 空白だけ（全角スペースも含む）
	public static bool judgeSpaceOnly(string name)
	{
		// An empty name also counts as whitespace-only, because All is true when there are no
		// characters.
		return name.All(char.IsWhiteSpace);
	}

	// タグ文字を含む時は true、名前はエスケープして返す
	public static bool judgeXSS(ref string name)
	{
		if (name.IndexOfAny(new char[] { '<', '>', '&', '"', '\'' }) < 0)
		{
			return false;
		}
		name = WebUtility.HtmlEncode(name);
		return true;
	}

	public static bool judgeNGWord(string name)
	{
		string lower = name.ToLowerInvariant();
		return ngWords.Any(word => lower.Contains(word));
	}
}
