/*
 * Opens a Simple-kind popup with the pfCheckText prefab through PopupManager.
 */
using UnityEngine;

public class CheckPopup : MonoBehaviour
{
    public GameObject pfCheckText;

    public void OpenPopup()
    {
        PopupManager.OpenPopup(Popup.Kind.Simple, pfCheckText);
    }
    

}
