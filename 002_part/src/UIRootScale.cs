/*
 * Keeps the UIRoot on the same object in fixed-size scaling, also in edit mode, and each frame
 * sets its manualHeight so a manualWidth by manualHeight design area always fits the screen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIRootScale : MonoBehaviour {

    UIRoot uiRoot_;
    public int manualWidth = 1280;
    public int manualHeight = 720;

    void Awake () {
        uiRoot_ = GetComponent<UIRoot>();
    }

    public float ratio{
        get{
            // Screen pixels per virtual unit, or 1 when Awake found no UIRoot.
            return uiRoot_!=null ? (float)Screen.height/(float)uiRoot_.manualHeight : 1.0f;
        }
    }

	void Update () {
        if(uiRoot_== null || manualWidth <= 0 || manualHeight <= 0){
            return;
        }

        int h = manualHeight;
        // Compares screen aspect to design aspect; 1280x720 on 1024x768 gives 1.333, raising h to
        // 960 so the full width fits.
        float per = (float)(Screen.height*manualWidth)/(float)(Screen.width*manualHeight);
        if(per > 1.0f){
            h = (int)(h*per);
        }
        if(uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize){
            uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
        }
        if(uiRoot_.manualHeight != h){
            uiRoot_.manualHeight = h;
        }
        if(uiRoot_.minimumHeight > 1){
            uiRoot_.minimumHeight = 1;
        }
        if(uiRoot_.maximumHeight<int.MaxValue){
            uiRoot_.maximumHeight = int.MaxValue;
        }
	}
}
