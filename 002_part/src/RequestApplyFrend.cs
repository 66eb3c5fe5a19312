using UnityEngine;

/// <summary>
/// Opens a Simple name-edit popup whose OK opens a Dialog-kind check popup; OpenCheck is reached
/// only through that callback.
/// </summary>
public class RequestApplyFrend : MonoBehaviour {
    public GameObject pfNameEdit;
    public GameObject pfCheckPopup;

    public void OpenNameEdit()
    {
        PopupManager.OpenPopup(Popup.Kind.Simple, pfNameEdit).callbackOK = OpenCheck;
    }

    private void OpenCheck()
    {
        PopupManager.OpenPopup(Popup.Kind.Dialog, pfCheckPopup);
    }
}
