/*
 * Resizes a two-button window. height stretches the background and moves both buttons to y of
 * minus half the height. height_win adds the y scale of the OK button's bg child on set and
 * subtracts it on get.
 */
using UnityEngine;

public class SetPopupWindow : MonoBehaviour {

	[SerializeField] GameObject anchor;
	[SerializeField] GameObject bg;
	[SerializeField] GameObject button_ok;
	[SerializeField] GameObject button_cancel;
	
	// スケール縦幅の設定
	public float height
	{
		set{
			bg.transform.localScale = new Vector3(bg.transform.localScale.x, value, bg.transform.localScale.z);
			// For value 200, the bg y scale is 200 and both buttons move to y -100. Both buttons
			// must be assigned, because they are used without null checks.
			button_ok.transform.localPosition = new Vector3(button_ok.transform.localPosition.x, -value/2.0f, button_ok.transform.localPosition.z);
			button_cancel.transform.localPosition = new Vector3(button_cancel.transform.localPosition.x, -value/2.0f, button_cancel.transform.localPosition.z);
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
            this.height = value + button_ok.transform.FindChild("bg").localScale.y;
        }
        get
        {
            return this.height - button_ok.transform.FindChild("bg").localScale.y;
        }
    }
	
}
