/*
 * Holds a Popup reference, hidden in the Inspector, and a height correction value for popup
 * content.
 */
using UnityEngine;

public class PopupContents : MonoBehaviour
{
	[HideInInspector]
	public Popup pp;
	
	// 縦幅補正
	public float height;
}
