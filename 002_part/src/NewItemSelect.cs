/*
 * Builds the pre-stage item picker. Init fills the usable item slots with the stage's items that
 * have an image, together with the player's owned counts. Clicks toggle items into a pending list,
 * and ApplyUseItem copies that list into ItemManager. Clicking an item the player owns none of
 * offers to open the shop instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NewItemSelect : MonoBehaviour
{
	[SerializeField]
	UsableItem[] m_UsableItems;

	[SerializeField]
	UILabel m_ItemHeaderLabel; 


	Action m_OnOpenShop;

	/// <summary>
	/// Pending selections, kept in the order they were switched on; Init does not clear it.
	/// </summary>
	readonly List<ItemManager.ItemType> m_TempItemList = new List<ItemManager.ItemType>();


	void Start()
	{
		m_ItemHeaderLabel.text = Text.Get( Text.eType.StageInfo_ItemHeader );
	}


	/// <summary>
	/// itemsIds: ステージ情報から使用可能なアイテムのIDが格納されたリストを渡す.
	/// 現状イメージがあるもののみ表示しているがサーバー側で不要なものは使用可能アイテムから除外する予定があるためこのままでok.
	/// </summary>
	public void Init( int[] itemsIds, Action onOpenShop )
	{
		//　イメージ有りのアイテムだけに制限する
		itemsIds = itemsIds.Where(id => Global.GetItemImageName((ItemManager.ItemType)id) != string.Empty).ToArray();

		m_OnOpenShop = onOpenShop;

		// Ids were first filtered to those with an image name. Slots beyond the id count are
		// hidden, so 5 slots with 3 ids shows slots 0–2 and hides 3 and 4; ids beyond the slot
		// count are dropped.
		for (int i = 0; i < m_UsableItems.Length; ++i)
		{
			if (i >= itemsIds.Length)
			{
				m_UsableItems[i].gameObject.SetActive(false);
			}
			else
			{
				m_UsableItems[i].gameObject.SetActive(true);

				m_UsableItems[i].Init( itemsIds[i], OnClickItem );

				int num = 0;
				// The owned count comes from the first matching entry in the player's item list,
				// and no entry means 0. Every shown slot starts Off.
				Data_user_item userInfo = Status.instance.itemList.FirstOrDefault(it => it.mst_item_id == itemsIds[i]);
				if( userInfo != null )
				{
					num = (int)userInfo.item_num;
				}

				m_UsableItems[i].SetNum( num );
				m_UsableItems[i].SetState( UsableItem.eState.Off );
			}
		}
	}


	

	/// <summary>
	/// アイテム選択ボタンのコールバック
	/// </summary>
	/// <param name="item">Item.</param>
	void OnClickItem( UsableItem item )
	{
		// Zero owned: offer the shop instead of toggling.
		if( item.itemNum == 0 )
		{
			InduceItemShop();
			return;
		}
		
		ItemManager.ItemType itemType = (ItemManager.ItemType)item.itemId;

		if( item.state == UsableItem.eState.Off )
		{
			item.SetState( UsableItem.eState.On );
			m_TempItemList.Add( itemType );
		}
		else if( item.state == UsableItem.eState.On )
		{
			item.SetState( UsableItem.eState.Off );
			m_TempItemList.Remove( itemType );
		}

	}

	/// <summary>
	/// ショップ誘導ダイアログの表示
	/// </summary>
	void InduceItemShop()
	{
		if( m_OnOpenShop == null )
		{
			return;
		}
		
		// Only a Yes answer opens the shop; the other two callbacks passed are empty.
		MiniUnoMessageDialog.Access( (MiniUnoMessageDialog dialog)=>
		                            {
			var text = Text.Get( Text.eType.NothingItem );
			dialog.OpenTwoSelection( text,
			                        ( MiniUnoMessageDialog.eResult result )=>
			                        {
				if( result == MiniUnoMessageDialog.eResult.Yes )
				{
					m_OnOpenShop();
				}
			},
			             ()=>{},
			             ()=>{}
			);
		});
	}

	public void ApplyUseItem()
	{
            // Clears the global list first, so it ends up holding exactly the pending selection in
            // toggle order.
            ItemManager.ClearItem();
            foreach (var item in m_TempItemList)
            {
                ItemManager.AddItem(item);
            }
	}
}
