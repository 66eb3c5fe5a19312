/*
 * Fronts the scene's single DialogBase as a message box. Awake stores the instance for Access.
 * Each open call sets the text, shows or hides the No button, and closes the dialog on the first
 * button press.
 */
using System;
using UnityEngine;

/// <summary>
/// メッセージダイアログ. Button 0 of the dialog is Yes (or OK), button 1 is No.
/// </summary>
public class MiniUnoMessageDialog : MonoBehaviour
{
	public enum eResult
	{
		Yes,
		No,
	}

	static MiniUnoMessageDialog instance;

	[SerializeField] DialogBase dialog;
	[SerializeField] UILabel messageLabel;
	[SerializeField] GameObject noButton;

	void Awake()
	{
		instance = this;
	}

	// シーンのダイアログを渡す
	public static void Access(Action<MiniUnoMessageDialog> callback)
	{
		// Before any Awake has run, or after the dialog object is destroyed, the callback is
		// skipped and nothing opens.
		if (instance != null)
		{
			callback(instance);
		}
	}

	// はい・いいえの二択（閉じた後に結果）
	public void OpenTwoSelection(string text, Action<eResult> onResult, Action onOpened, Action onClosed)
	{
		messageLabel.text = text;
		noButton.SetActive(true);
		dialog.Open((int n) =>
		{
			eResult result = n == 0 ? eResult.Yes : eResult.No;
			dialog.Close(() =>
			{
				if (onClosed != null) onClosed();
				if (onResult != null) onResult(result);
			});
		}, onOpened);
	}

	// ボタン一つのメッセージ
	public void OpenMessage(string text, Action onOpened, Action onClosed)
	{
		messageLabel.text = text;
		noButton.SetActive(false);
		dialog.Open((int n) =>
		{
			dialog.Close(onClosed);
		}, onOpened);
	}
}
