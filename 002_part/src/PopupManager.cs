using System;
using UnityEngine;

/// <summary>
/// ポップアップ管理: makes popups from the frame prefab under this object.
/// </summary>
public class PopupManager : MonoBehaviour
{
	static PopupManager instance;

	// ポップアップ枠のプレハブ
	[SerializeField] GameObject pfPopup;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// A copy of contents goes under the popup's anchor; its PopupContents gets the popup and gives
	/// the height.
	/// </summary>
	public static Popup OpenPopup(Popup.Kind kind, GameObject contents, Action ok = null, Action cancel = null)
	{
		GameObject popupObject = (GameObject)Instantiate(instance.pfPopup);
		popupObject.transform.SetParent(instance.transform);
		Popup popup = popupObject.GetComponent<Popup>();

		GameObject contentsObject = (GameObject)Instantiate(contents);
		contentsObject.transform.SetParent(popup.anchor);
		PopupContents popupContents = contentsObject.GetComponent<PopupContents>();
		if (popupContents != null)
		{
			popupContents.pp = popup;
			popup.height = popupContents.height;
		}

		popup.kind = kind;
		popup.callbackOK = ok;
		popup.callbackCancel = cancel;
		return popup;
	}
}
