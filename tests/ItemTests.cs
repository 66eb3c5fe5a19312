/*
 * Tests ItemManager's shared item list, the UsableItem slot's icon, count and on or off look, the
 * NewItemSelect picker that fills slots from owned items and offers the shop when one has none,
 * and the CSV mapper for clear-condition team records, whose columns are matched by header name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OTL;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class ItemTests : SceneTest
{
	const ItemManager.ItemType Spear = ItemManager.ItemType.SpearCounter, None = ItemManager.ItemType.None;

	/// <summary>
	/// Builds a tappable slot whose three sprites and count label are wired into its private fields
	/// by name.
	/// </summary>
	static UsableItem Slot(GameObject parent)
	{
		var item = Button("Item", parent, null, "OnClickItem").AddComponent<UsableItem>();
		foreach (var f in new[] { "m_ItemIcon", "m_BaseSprite", "m_NumBaseSprite" }) Wire(item, f, Make(f, item.gameObject).AddComponent<UISprite>());
		Wire(item, "m_NumLabel", Make("Num", item.gameObject).AddComponent<UILabel>());
		return item;
	}

	[Fact]
	public void ItemManagerKeepsDuplicatesAndRemovesFirstMatch()
	{
		// ItemManager is static, so the list is reset before use.
		ItemManager.ResetItem();
		ItemManager.AddItem(Spear);
		ItemManager.AddItem(None);
		ItemManager.AddItem(Spear);
		Assert.Equal(3, ItemManager.itemCount);
		// Indexes past either end give None instead of throwing.
		Assert.Equal(None, ItemManager.GetItem(3));
		Assert.Equal(None, ItemManager.GetItem(-1));
		// Removing by type drops only the first match: [Spear, None, Spear] becomes [None, Spear].
		ItemManager.RemoveItem(Spear);
		Assert.Equal(None, ItemManager.GetItem(0));
		Assert.Equal(Spear, ItemManager.GetItem(1));
		// The first call removes the Spear at index 1; the second finds no index 1 and changes
		// nothing, leaving [None].
		ItemManager.RemoveItem(1);
		ItemManager.RemoveItem(1);
		Assert.Equal(1, ItemManager.itemCount);
		Assert.True(ItemManager.CheckItem(None));
		Assert.False(ItemManager.CheckItem(Spear));
		ItemManager.ClearItem();
		Assert.False(ItemManager.CheckItem(None));
	}

	[Fact]
	public void UsableItemShowsIconCountStateAndPassesTaps()
	{
		var item = Slot(null);
		var icon = (UISprite)Field(item, "m_ItemIcon");
		var numBase = (UISprite)Field(item, "m_NumBaseSprite");
		var bg = (UISprite)Field(item, "m_BaseSprite");
		var label = (UILabel)Field(item, "m_NumLabel");
		UsableItem tapped = null;
		// The item id is padded to four digits in the icon name.
		item.Init(24, i => tapped = i);
		Assert.Equal("item_icon_0024", icon.spriteName);
		item.SetNum(0);
		Assert.Equal("0", label.text);
		// Host.Tap reports false at count zero; at count three it succeeds and the slot is handed
		// to the callback.
		Assert.False(Host.Tap(item.gameObject));
		item.SetNum(3);
		Assert.Equal("3", label.text);
		Assert.True(Host.Tap(item.gameObject));
		Assert.Same(item, tapped);
		item.SetState(UsableItem.eState.On);
		Assert.Equal("dialog_base_0004", bg.spriteName);
		Assert.Equal(Color.white, icon.color);
		Assert.Equal((Color)new Color32(64, 255, 247, 255), numBase.color);
		item.SetState(UsableItem.eState.Off);
		Assert.Equal("dialog_base_0003", bg.spriteName);
		Assert.Equal(Color.gray, icon.color);
		Assert.Equal((Color)new Color32(93, 142, 140, 255), numBase.color);
	}

	[Fact]
	public void NewItemSelectShowsPicksAndInvitesToShop()
	{
		var dialog = MessageDialog();
		var window = (DialogBase)Field(dialog, "dialog");
		var message = (UILabel)Field(dialog, "messageLabel");

		var select = Make("ItemSelect").AddComponent<NewItemSelect>();
		var slots = new[] { Slot(select.gameObject), Slot(select.gameObject), Slot(select.gameObject) };
		var header = Make("Header", select.gameObject).AddComponent<UILabel>();
		Wire(Wire(select, "m_UsableItems", slots), "m_ItemHeaderLabel", header);
		Status.instance.itemList = new List<Data_user_item> { new Data_user_item { mst_item_id = 24, item_num = 2 } };
		// Of the ids 0, 24, 5 and 24 only two slots show; the second holds item 24 with the owned
		// count 2 and starts Off.
		select.Init(new[] { 0, 24, 5, 24 }, null);
		Host.RunFrame();
		Assert.Equal(Text.Get(Text.eType.StageInfo_ItemHeader), header.text);
		Assert.Equal(new[] { true, true, false }, slots.Select(s => s.gameObject.activeSelf));
		Assert.Equal(24, slots[1].itemId);
		Assert.Equal("2", ((UILabel)Field(slots[1], "m_NumLabel")).text);
		Assert.Equal(UsableItem.eState.Off, slots[1].state);
		// One tap turns slot 0 On; two taps leave slot 1 Off.
		Host.Tap(slots[0].gameObject);
		Host.Tap(slots[1].gameObject);
		Host.Tap(slots[1].gameObject);
		Assert.Equal(UsableItem.eState.On, slots[0].state);
		Assert.Equal(UsableItem.eState.Off, slots[1].state);
		// ApplyUseItem replaces the None already in the list with the one chosen item, a Spear.
		ItemManager.AddItem(None);
		select.ApplyUseItem();
		Assert.Equal(1, ItemManager.itemCount);
		Assert.Equal(Spear, ItemManager.GetItem(0));

		Status.instance.itemList = new List<Data_user_item>();
		select.Init(new[] { 24 }, null);
		Assert.Equal("0", ((UILabel)Field(slots[0], "m_NumLabel")).text);
		Assert.False(slots[1].gameObject.activeSelf);
		// With none owned and no shop callback, the tap opens no dialog.
		slots[0].SendMessage("OnClickItem");
		Assert.False(window.IsOpen());
		int shop = 0;
		select.Init(new[] { 24 }, () => shop++);
		slots[0].SendMessage("OnClickItem");
		Assert.True(window.IsOpen());
		Assert.Equal(Text.Get(Text.eType.NothingItem), message.text);
		// The dialog's first button calls the shop callback within ten frames and closes the
		// dialog.
		Host.Tap(ButtonOf(window, 0));
		Assert.True(Host.RunUntil(() => shop == 1, 10));
		Assert.False(window.IsOpen());
	}

	[Fact]
	public void ClearConditionTeamMapperReadsColumnsByName()
	{
		// The columns come in another order with an extra note column, and the second row leaves
		// three fields blank.
		var csv = "complete_param1,note,mst_clear_condition_team_id,complete_id,clear_condition_team_id\n5,a b,10,3,2\n,x,,4,\n";
		var records = new ClearConditionTeamRecord.Mapper(new CsvReader(new StringReader(csv))).ReadAll().ToDictionary(r => r.PrimaryKey);
		Assert.Equal(2, records.Count);
		Assert.Equal(new[] { 5, 3, 2, 0 }, new[] { records[10].complete_param1, records[10].complete_id, records[10].clear_condition_team_id, records[10].complete_param2 });
		// A blank primary key and a blank clear_condition_team_id become -1, while a blank
		// complete_param1 becomes 0, as does the absent complete_param2 above.
		Assert.Equal(new[] { 0, 4, -1 }, new[] { records[-1].complete_param1, records[-1].complete_id, records[-1].clear_condition_team_id });
	}
}
