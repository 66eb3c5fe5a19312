/*
 * Maps each text kind to its Japanese string. A kind missing from the table makes Get throw, and
 * the end-date text keeps a {0} slot to be filled by formatting.
 */
using System.Collections.Generic;

/// <summary>
/// ゲーム内テキスト
/// </summary>
public static class Text
{
	public enum eType
	{
		StageInfo_ItemHeader,
		NothingItem,
		Title_Transfer_End_Date,
	}

	static readonly Dictionary<eType, string> table = new Dictionary<eType, string>()
	{
		{ eType.StageInfo_ItemHeader, "使用するアイテムを選んでください" },
		{ eType.NothingItem, "アイテムを持っていません。\nショップへ行きますか？" },
		{ eType.Title_Transfer_End_Date, "有効期限：{0}" },
	};

	public static string Get(eType type)
	{
		return table[type];
	}
}
