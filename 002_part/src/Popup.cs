/*
 * Generic popup frame. Setting kind chooses which buttons show and may widen the background.
 * Setting height stretches the background and moves the bars and buttons relative to its edges.
 * The button handlers run callbackOK or callbackCancel and usually close. Closing plays the out
 * animation with colliders off, waits for it to end, runs the end callback and destroys the
 * object. The static count rises in Awake and falls in OnDestroy, so it tracks live popups.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class Popup : MonoBehaviour
{

	[SerializeField] GameObject	bg;
	[SerializeField] GameObject	bgTop;
	[SerializeField] GameObject	bgBottom;
	[SerializeField] GameObject	button_ok;
	[SerializeField] GameObject	button_cancel;
	[SerializeField] GameObject	button_play;
	[SerializeField] GameObject	button_close;
	[SerializeField] GameObject	button_ok_wide;
    [SerializeField] GameObject button_regist;
    [SerializeField] GameObject button_reset;
    public Transform anchor;
	public Animation anim;
	public enum Kind
	{
		First,
		Dialog,
		Game,
		Close,
		Simple
	}
	/// <summary>
	/// Backing field for kind; the setter reads it back through the getter when choosing buttons.
	/// </summary>
	Kind _kind;
	public System.Action callbackOK;
	public System.Action callbackCancel;
	/// <summary>
	/// When true, OK runs callbackOK but leaves the popup open; cancel and close still close it.
	/// </summary>
	public bool loop = false;


	// debug check
	public static int count = 0;
	
    void Awake()
	{
		count++;
    }

	void OnDestroy()
	{
		count--;
	}
	
	// 種類の設定
	public Kind kind
	{
		set{
			_kind = value;
			
			// Each branch sets all seven buttons, skipping null references so prefabs without some
			// buttons still work. First shows regist and reset, Dialog shows only the wide OK,
			// Game shows cancel and play, Close shows only close, and any other kind, such as
			// Simple, shows OK and cancel.
			bool setsScale = false;
			if(kind == Kind.First) {
				if(button_ok != null) button_ok.SetActive(false);
				if(button_cancel != null) button_cancel.SetActive(false);
				if(button_play != null) button_play.SetActive(false);
				if(button_close != null) button_close.SetActive(false);
				if(button_ok_wide != null) button_ok_wide.SetActive(false);
			    if (button_regist != null) button_regist.SetActive(true);
                if (button_reset != null) button_reset.SetActive(true);
                setsScale = true;
			}
			else if(kind == Kind.Dialog) {
				if(button_ok != null) button_ok.SetActive(false);
				if(button_cancel != null) button_cancel.SetActive(false);
				if(button_play != null) button_play.SetActive(false);
				if(button_close != null) button_close.SetActive(false);
				if(button_ok_wide != null) button_ok_wide.SetActive(true);
                if (button_regist != null) button_regist.SetActive(false);
                if (button_reset != null) button_reset.SetActive(false);
			}
			else if(kind == Kind.Game) {
				if(button_ok != null) button_ok.SetActive(false);
				if(button_cancel != null) button_cancel.SetActive(true);
				if(button_play != null) button_play.SetActive(true);
				if(button_close != null) button_close.SetActive(false);
				if(button_ok_wide != null) button_ok_wide.SetActive(false);
                if (button_regist != null) button_regist.SetActive(false);
                if (button_reset != null) button_reset.SetActive(false);
            }
            else if (kind == Kind.Close)
            {
                if (button_ok != null) button_ok.SetActive(false);
                if (button_cancel != null) button_cancel.SetActive(false);
                if (button_play != null) button_play.SetActive(false);
                if (button_close != null) button_close.SetActive(true);
                if (button_ok_wide != null) button_ok_wide.SetActive(false);
                if (button_regist != null) button_regist.SetActive(false);
                if (button_reset != null) button_reset.SetActive(false);
            }
            else {
				if(button_ok != null) button_ok.SetActive(true);
				if(button_cancel != null) button_cancel.SetActive(true);
				if(button_play != null) button_play.SetActive(false);
				if(button_close != null) button_close.SetActive(false);
				if(button_ok_wide != null) button_ok_wide.SetActive(false);
                if (button_regist != null) button_regist.SetActive(false);
                if (button_reset != null) button_reset.SetActive(false);
                setsScale = true;
			}
			
			// Only First and the final branch set the x scale, to 480 for bg and 500 for both
			// bars; other kinds keep the prefab's widths.
			if(setsScale) {
				bg.transform.localScale = new Vector3(480, bg.transform.localScale.y, bg.transform.localScale.z);
				bgBottom.transform.localScale = new Vector3(500, bgBottom.transform.localScale.y, bgBottom.transform.localScale.z);
				bgTop.transform.localScale = new Vector3(500, bgTop.transform.localScale.y, bgTop.transform.localScale.z);
			}
		}
		get{
			return _kind;
		}
	}
	
	// スケール縦幅の設定
	public float height
	{
		set{
			// Example for value 300: bg y scale 300, top bar y 130, bottom bar y -130, OK, cancel,
			// regist and reset y -90, play and wide OK y -280, close y 233. The getter then
			// returns 300.
			bg.transform.localScale = new Vector3(bg.transform.localScale.x, value, bg.transform.localScale.z);
			bgTop.transform.localPosition = new Vector3(bgTop.transform.localPosition.x, value/2.0f-20, bgTop.transform.localPosition.z);
			bgBottom.transform.localPosition = new Vector3(bgBottom.transform.localPosition.x, -value/2.0f+20, bgBottom.transform.localPosition.z);
			if(button_ok != null) button_ok.transform.localPosition = new Vector3(button_ok.transform.localPosition.x, -value/2.0f+60, button_ok.transform.localPosition.z);
			if(button_cancel != null) button_cancel.transform.localPosition = new Vector3(button_cancel.transform.localPosition.x, -value/2.0f+60, button_cancel.transform.localPosition.z);
            if (button_regist != null) button_regist.transform.localPosition = new Vector3(button_regist.transform.localPosition.x, -value / 2.0f + 60, button_regist.transform.localPosition.z);
            if (button_reset != null) button_reset.transform.localPosition = new Vector3(button_reset.transform.localPosition.x, -value / 2.0f + 60, button_reset.transform.localPosition.z);
            if (button_play != null) button_play.transform.localPosition = new Vector3(button_play.transform.localPosition.x, -value/2.0f-130, button_play.transform.localPosition.z);
			if(button_close != null) button_close.transform.localPosition = new Vector3(button_close.transform.localPosition.x, value/2.0f+83   , button_close.transform.localPosition.z);
			if(button_ok_wide != null) button_ok_wide.transform.localPosition = new Vector3(button_ok_wide.transform.localPosition.x, -value/2.0f-130, button_ok_wide.transform.localPosition.z);
		}
		get{
			return bg.transform.localScale.y;
		}
	}

    // スケール縦幅の設定
    // Windowの真ん中にするための補正付きバージョン
    public float height_win
    {
        set
        {
            // Adds the y scale of the OK button's child named bg, and the getter subtracts it
            // again. Unlike height, this needs button_ok assigned and holding that child.
            this.height = value + button_ok.transform.FindChild("bg").localScale.y;
        }
        get
        {
            return this.height - button_ok.transform.FindChild("bg").localScale.y;
        }
    }


    public GameObject subScreen{ get; set; }
	
	// ボタンが呼ばれたとき
	void ButtonOk()
	{
		SoundManager.PlaySE(SoundManager.eSeResource.Decide);
		if(callbackOK != null) callbackOK();
		if (! loop) ClosePopup();
	}
	void ButtonCancel()
	{
		SoundManager.PlaySE(SoundManager.eSeResource.Cancel);
		if(callbackCancel != null) callbackCancel();
		ClosePopup();
	}
    /// <summary>
    /// Runs callbackCancel with the cancel sound but, unlike ButtonCancel, leaves the popup open.
    /// </summary>
    void ButtonReset()
    {
        SoundManager.PlaySE(SoundManager.eSeResource.Cancel);
        if (callbackCancel != null) callbackCancel();
    }
    /// <summary>
    /// Differs from ButtonCancel only in playing the Back sound.
    /// </summary>
    void ButtonClose()
	{
		SoundManager.PlaySE(SoundManager.eSeResource.Back);
		if(callbackCancel != null) callbackCancel();
		ClosePopup();
	}
	
	// 開始
	void Start(){
		anim.Play("Popup_In");
	}
	
	// 終了
	public YieldInstruction ClosePopup() { return ClosePopup(null); }
	/// <summary>
	/// Returns the coroutine so a caller can yield on it until the out animation, end callback and
	/// destroy request have run.
	/// </summary>
	public YieldInstruction ClosePopup(System.Action endCallback)
	{
		return StartCoroutine(ClosePopupCoroutine(endCallback));
	}
	private IEnumerator ClosePopupCoroutine(System.Action endCallback)
	{
		// Colliders are switched off right after the out animation starts, so the buttons cannot
		// fire again while it plays.
		anim.Play("Popup_Out");
		
		// コライダー切る
		foreach( Collider collider in anim.gameObject.GetComponentsInChildren<BoxCollider>() )
		{
			collider.enabled = false;
		}
		
		// 終了まで待つ
		while(anim.isPlaying)
		{
			yield return null;
		}
		
		// コールバック
		if(endCallback != null) endCallback();
		
		ClosePopupImmediate();
	}
	public void ClosePopupImmediate()
	{
		// Destroys the object at once, with no animation and no callback.
		Destroy(this.gameObject);
	}
}
