/*
 * Handles one selectable item slot. Init sets its id, icon and click callback, and SetNum shows
 * the owned count and enables clicks only when the count is positive. SetState switches the base
 * sprite and the colours between On and Off. OnClickItem plays the decide sound and passes the
 * slot itself to the callback, which chooses the new state.
 */
using System;
using UnityEngine;

public class UsableItem : MonoBehaviour
{
	const string CONST_OFF_SPRITE_NAME = "dialog_base_0003";
	const string CONST_ON_SPRITE_NAME = "dialog_base_0004";

	public enum eState
	{
		On,
		Off
	}

    [SerializeField]
    int m_ButtonIndex;

	[SerializeField]
	UISprite m_ItemIcon;
	
	[SerializeField]
	UISprite m_BaseSprite;
	
	[SerializeField]
	UISprite m_NumBaseSprite;
	
	[SerializeField]
	UILabel m_NumLabel;
	
	Action<UsableItem> m_OnClick;

	public int itemId { get; private set; }
    public int itemNum { get; private set; }

	/// <summary>
	/// Defaults to On, the enum's zero value, until SetState is called.
	/// </summary>
	public eState state { get; private set; }

	Color enableIconColor
	{
		get { return Color.white; }
	}

	Color disableIconColor
	{
		get { return Color.gray; }
	}

	Color enableNumBaseColor
	{
		get { return new Color32( 064, 255, 247, 255 ); }
	}

	Color disableNumBaseColor
	{
		get { return new Color32( 093, 142, 140, 255 ); }
	}


	/// <summary>
	/// アイテム情報のセット
	/// </summary>
    public void Init( int itemId, Action<UsableItem> onClick )
    {
		m_OnClick = onClick;

        this.itemId = itemId;
		string spriteName = Global.GetItemImageName((ItemManager.ItemType)itemId);
		// An item with no image name keeps whatever icon sprite it already had.
		if(spriteName != string.Empty)
        {
			m_ItemIcon.spriteName = spriteName;
        }
 	}

	public void SetNum( int num )
	{
        itemNum = num;
        m_NumLabel.text = num.ToString();
		var collider = base.collider;
		// A count of zero or less disables the collider, so the slot cannot be clicked; a missing
		// collider is skipped.
		if( collider != null ){
			collider.enabled = 0 < num;
		}
    }

	/// <summary>
	/// ON/OFFのセット
	/// </summary>
	public void SetState( eState state )
	{
		this.state = state;

		// On gives the lit base sprite with white icon and cyan number base; Off gives gray icon
		// and a duller base. The default branch is reached only by values outside On and Off.
		switch( state )
		{
			case eState.On:
				m_BaseSprite.spriteName = CONST_ON_SPRITE_NAME;
				m_ItemIcon.color = enableIconColor;
				m_NumBaseSprite.color = enableNumBaseColor;
				break;

			case eState.Off:
				m_BaseSprite.spriteName = CONST_OFF_SPRITE_NAME;
				m_ItemIcon.color = disableIconColor;
				m_NumBaseSprite.color = disableNumBaseColor;
				break;

			default:
				Debug.LogWarning( "unsupported type" );
				break;
		}
	}

	/// <summary>
	/// ボタン操作
	/// </summary>
	void OnClickItem()
	{
		SoundManager.PlaySE( SoundManager.eSeResource.Decide );
		if( m_OnClick != null )
		{
			m_OnClick( this );
		}
	}
}
