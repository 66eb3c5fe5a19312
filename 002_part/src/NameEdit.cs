/*
 * Checks the player name typed into the popup before it is saved. Start intercepts the OK callback
 * so that OnButtonOK runs first and passes control on only for an accepted name.
 */
using UnityEngine;

public class NameEdit : PopupContents
{

    [SerializeField]
    UILabel uilName;
    [SerializeField]
    UILabel uilMessage;
    [SerializeField]
    UILabel uilMessageReg;
    [SerializeField]
    UISprite uisHeader;
    [SerializeField]
    UISprite uisHeaderReg;

    System.Action OKCallback;

    public GameObject pfMessageVoidName;
    public GameObject pfMessageNGWord;

    /// <summary>
    /// The previous pp.callbackOK is kept and replaced, so it is called only after IsNameOK
    /// succeeds. A userId of 0 starts with an empty field. When playerName is empty the plain
    /// message and header are hidden; otherwise the Reg ones are hidden.
    /// </summary>
    void Start()
    {
        OKCallback = pp.callbackOK;
        pp.callbackOK = OnButtonOK;

        if (Status.instance.userId == 0)
        {
            uilName.text = string.Empty;
        }
        else
        {
            uilName.text = Status.instance.playerName;
        }

        if (string.IsNullOrEmpty(Status.instance.playerName))
        {
            uilMessage.gameObject.SetActive(false);
            uisHeader.gameObject.SetActive(false);
        }
        else
        {
            uilMessageReg.gameObject.SetActive(false);
            uisHeaderReg.gameObject.SetActive(false);
        }
    }

    void OnButtonOK()
    {
        if (IsNameOK())
        {
            pp.loop = false;
            Status.instance.playerName = uilName.text;

            if (OKCallback != null)
            {
                OKCallback();
            }
        }
        else
        {
            // 入力不正
            pp.loop = true;
        }
    }

    /// <summary>
    /// Empty or whitespace-only input is checked first, so the XSS and NG-word checks only see
    /// non-empty names. Each kind of failure opens its own message popup.
    /// </summary>
    bool IsNameOK()
    {
        string name = uilName.text;
        if(string.IsNullOrEmpty(name) || NameInputJudge.judgeSpaceOnly(name))
        {
            // からの時の処理
            PopupManager.OpenPopup(Popup.Kind.Close, pfMessageVoidName, null, null);
            return false;
        }

        if(NameInputJudge.judgeXSS(ref name) || NameInputJudge.judgeNGWord(name))
        {
            // NGワードの時の処理
            PopupManager.OpenPopup(Popup.Kind.Close, pfMessageNGWord, null, null);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Does nothing when no NameEdit is found under MenuManager.root.
    /// </summary>
    public static void Reset()
    {
        NameEdit nameEdit = MenuManager.root.GetComponentInChildren<NameEdit>();
        if (nameEdit != null)
        {
            nameEdit.uilName.text = string.Empty;
        }
    }
}
