/*
 * Shows and hides a popup window. Open activates the window and plays its in-clip. Close plays the
 * out-clip and then deactivates the window. A click is turned into the clicked button's index in
 * buttons and passed to the callback given to Open.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ウィンドウの開閉. Each button's UIButtonMessage sends OnClickButton to this window; the callback
/// gets the button's index in the buttons list.
/// </summary>
public class DialogBase : MonoBehaviour
{
	[SerializeField] Animation anim;
	[SerializeField] GameObject[] buttons = new GameObject[0];

	Action<int> onClickButton;
	bool isOpen;

	public bool IsOpen()
	{
		return isOpen;
	}

	// 開く（インアニメーションの後に onOpened）
	public void Open(Action<int> onClickButton, Action onOpened = null)
	{
		this.onClickButton = onClickButton;
		isOpen = true;
		gameObject.SetActive(true);
		StartCoroutine(OpenCoroutine(onOpened));
	}

	IEnumerator OpenCoroutine(Action onOpened)
	{
		yield return StartCoroutine(PlayAnimation("Popup_In"));
		if (onOpened != null) onOpened();
	}

	// 閉じる（アウトアニメーションの後に非表示にして onClosed）
	public YieldInstruction Close(Action onClosed = null)
	{
		return StartCoroutine(CloseCoroutine(onClosed));
	}

	IEnumerator CloseCoroutine(Action onClosed)
	{
		yield return StartCoroutine(PlayAnimation("Popup_Out"));
		isOpen = false;
		gameObject.SetActive(false);
		if (onClosed != null) onClosed();
	}

	IEnumerator PlayAnimation(string clipName)
	{
		// With no Animation, or with a clip that Play cannot start (Play returns false), this step
		// ends at once, so Open and Close still finish and still call their callbacks.
		if (anim == null || !anim.Play(clipName))
		{
			yield break;
		}
		while (anim.isPlaying)
		{
			yield return null;
		}
	}

	void OnClickButton(GameObject button)
	{
		int index = Array.IndexOf(buttons, button);
		if (index >= 0 && onClickButton != null)
		{
			onClickButton(index);
		}
	}
}
