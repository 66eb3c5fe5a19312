/*
 * Holds shared definitions: the animal kinds, the device code sent to the server, an NGUI sprite's
 * size in its atlas, and item icon names.
 */
using UnityEngine;

/// <summary>
/// 共通定義
/// </summary>
public static class Global
{
	// 動物の種類（1から）
	public enum AnimalType
	{
		Dog = 1,
		Cat,
		Rabbit,
		Bear,
		Panda,
	}

	// サーバーに伝える端末の種類（1: iOS, 2: Android）
	public static int deviceCd
	{
		// Every platform other than iPhone, including the editor and desktop, reports 2.
		get { return Application.platform == RuntimePlatform.IPhonePlayer ? 1 : 2; }
	}

	// スプライトの元の大きさ（NGUI ではスケールがピクセルサイズ）
	public static Vector3 GetDefaultScale(UISprite sprite)
	{
		UIAtlas.Sprite atlasSprite = sprite.atlas.GetSprite(sprite.spriteName);
		if (atlasSprite == null)
		{
			// If the atlas has no sprite with this name, the current scale is returned instead.
			return sprite.transform.localScale;
		}
		return new Vector3(atlasSprite.outer.width, atlasSprite.outer.height, 1);
	}

	// アイテムのアイコン名（イメージなしは空）
	public static string GetItemImageName(ItemManager.ItemType type)
	{
		switch (type)
		{
			case ItemManager.ItemType.SpearCounter:
				return "item_icon_0024";
			default:
				return string.Empty;
		}
	}
}
