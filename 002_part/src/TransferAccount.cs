/*
 * Runs the account-transfer menu through three DialogBase windows: a choice screen, a screen for
 * entering an existing transfer code, and a screen for issuing a new one. Each window is opened
 * with a handler that receives the pressed button's index. Every opening first closes whichever
 * window is showing and waits for it to finish. Server calls go through ServerAccess.Request,
 * whose success and failure callbacks end a per-frame wait loop so the coroutine can continue.
 * Entering a code replaces the user id and login hash in Status and then logs in again; issuing a
 * code fills the code and end-date labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransferAccount : MonoBehaviour
{
    # region 定数
    /// <summary>
    /// The int passed to each handler is cast to these enums, so member order must match each
    /// window's button indices. In the choice window 2 means Issue, while in the issue window 1
    /// does.
    /// </summary>
    private enum eTransferAccountWindowButton
    {
        Back,
        Set,
        Issue,
    }

    private enum eSetTransferAccountWindowButton
    {
        Back,
        Set,
    }

    private enum eIssueTransferAccountWindowButton
    {
        Back,
        Issue,
    }
    # endregion

    # region SerializeField
    [SerializeField]
    private DialogBase m_TransferAccountWindow;

    [SerializeField]
    private DialogBase m_SetTransferAccountWindow;

    [SerializeField]
    private DialogBase m_IssueTransferAccountWindow;

    [SerializeField]
    private UILabel m_EndDate;

    [SerializeField]
    private UILabel m_UserIdInIssueWindow;

    [SerializeField]
    private UILabel m_UserIdInSetWindow;

    [SerializeField]
    private UILabel m_TransferIdInIssueWindow;

    [SerializeField]
    private UILabel m_TransferIdInSetWindow;

    [SerializeField]
    private Login m_Login;
    # endregion

    # region private property
    /// <summary>
    /// Holds the last code received from user/issuanceCode, written in the issue success callback.
    /// </summary>
    private string m_TransferCode;
    # endregion

    # region 移行画面
    public YieldInstruction Open()
    {
        return StartCoroutine(OpenTransferAccountCoroutine());
    }

    private IEnumerator OpenTransferAccountCoroutine()
    {
        yield return CloseShowingMenuWindow();

        m_TransferAccountWindow.Open(OnClickTransferContents);
    }

    // 移行関係の導線クリック後の画面（移行、連携の２択画面）
    private void OnClickTransferContents(int num)
    {
        switch ((eTransferAccountWindowButton)num)
        {
            case eTransferAccountWindowButton.Back: // 戻る
                SoundManager.PlaySE(SoundManager.eSeResource.Back);
                m_TransferAccountWindow.Close();
                break;

            case eTransferAccountWindowButton.Issue: // 引き継ぎコード発行
                OnClickIssueTransferAccount();
                break;

            case eTransferAccountWindowButton.Set: // 引き継ぎコード入力
                OnClickSetTransferAccount();
                break;

            // Indices outside the enum, such as 3 here, only log a warning.
            default:
                Debug.LogWarning("unknown button");
                break;
        }
    }
    # endregion

    # region 移行コード入力
    private void OnClickSetTransferAccount()
    {
        SoundManager.PlaySE(SoundManager.eSeResource.Decide);
        StartCoroutine(SetTransferAccountCoroutine());
    }

    private IEnumerator SetTransferAccountCoroutine()
    {
        yield return CloseShowingMenuWindow();

        // Both input labels are cleared each time the window opens, so earlier input is not
        // reused.
        m_UserIdInSetWindow.text = string.Empty;
        m_TransferIdInSetWindow.text = string.Empty;

        m_SetTransferAccountWindow.Open(OnClickSetTransferAccountContents);
    }

    private void OnClickSetTransferAccountContents(int num)
    {
        switch ((eSetTransferAccountWindowButton)num)
        {
            case eSetTransferAccountWindowButton.Back: // 戻る
                SoundManager.PlaySE(SoundManager.eSeResource.Back);
                m_SetTransferAccountWindow.Close();
                break;

            case eSetTransferAccountWindowButton.Set: // 連携を開始する
                SoundManager.PlaySE(SoundManager.eSeResource.Decide);
                StartCoroutine(SetTransferCoroutine());
                break;

            default:
                Debug.LogWarning("unknown button");
                break;
        }
    }

    /// <summary>
    /// result is shared by both steps. A failed transfer request stops before the login, and the
    /// set window closes only when the login also succeeds. On failure it stays open behind the
    /// error message.
    /// </summary>
    private IEnumerator SetTransferCoroutine()
    {
        bool result = false;
        yield return StartCoroutine(RequestSetTransferCoroutine((bool r) =>
        {
            result = r;
        }));
        if (!result)
        {
            yield break;
        }

        yield return m_Login.Request((bool r) =>
        {
            result = r;
        });
        if (!result)
        {
            yield break;
        }

        m_SetTransferAccountWindow.Close();
    }

    /// <summary>
    /// Sends the two entered labels as transfer_code and unique_id, along with the current user id,
    /// login hash and device details.
    /// </summary>
    private IEnumerator RequestSetTransferCoroutine(Action<bool> onResult)
    {
        Dictionary<string, object> request = new Dictionary<string, object>(){
            { "usr_user_id" , Status.instance.userId },
            { "ulh" , Status.instance.loginHash },
            { "transfer_code" , m_TransferIdInSetWindow.text },
            { "unique_id" , m_UserIdInSetWindow.text },
            { "app_version" , 47 },
            { "device_cd" , Global.deviceCd },
            { "device_name" , SystemInfo.deviceModel },
            { "device_version" , SystemInfo.operatingSystem },
        };

        bool isWait = true;
        bool success = false;
        Action<object> successAction = (object obj) =>
        {
            isWait = false;
            success = true;
            SetupTransfer(obj);
        };
        Action<string> failedAction = (string errorString) =>
        {
            isWait = false;
            success = false;
            DispErrorMsgWindow(errorString);
        };

        ServerAccess.Request("user/transfer", request, successAction, failedAction);

        // The loop ends only when one of the callbacks runs. On success SetupTransfer has already
        // updated Status by then, so the later login in SetTransferCoroutine uses the transferred
        // account.
        while (isWait)
        {
            yield return null;
        }

        if (onResult != null)
        {
            onResult(success);
        }
    }
    # endregion

    # region 移行コード発行
    private void OnClickIssueTransferAccount()
    {
        SoundManager.PlaySE(SoundManager.eSeResource.Decide);
        StartCoroutine(IssueTransferAccountCoroutine());
    }

    private IEnumerator IssueTransferAccountCoroutine()
    {
        yield return CloseShowingMenuWindow();

        // Shows this user's unique id and clears the code and end-date labels, so no earlier code
        // is shown before a new one is issued.
        m_UserIdInIssueWindow.text = Status.instance.userUniqueId.ToString();
        m_TransferIdInIssueWindow.text = string.Empty;
        m_EndDate.text = string.Empty;

        m_IssueTransferAccountWindow.Open(OnClickIssueTransferAccountContents);
    }

    /// <summary>
    /// Both dialog callbacks are empty, so closing the message triggers nothing further.
    /// </summary>
    private void DispErrorMsgWindow(string message)
    {
        MiniUnoMessageDialog.Access((MiniUnoMessageDialog dialog) =>
        {
            dialog.OpenMessage(message, () =>
            {
            }, () =>
            {
            });
        });
    }

    private void OnClickIssueTransferAccountContents(int num)
    {
        switch ((eIssueTransferAccountWindowButton)num)
        {
            case eIssueTransferAccountWindowButton.Back: // 戻る
                SoundManager.PlaySE(SoundManager.eSeResource.Back);
                m_IssueTransferAccountWindow.Close();
                break;

            case eIssueTransferAccountWindowButton.Issue: // コードを発行する
                SoundManager.PlaySE(SoundManager.eSeResource.Decide);
                // Passes null for onResult, so the success flag is not read by this caller.
                StartCoroutine(RequestIssueTransferCoroutine(null));
                break;

            default:
                Debug.LogWarning("unknown button");
                break;
        }
    }

    private IEnumerator RequestIssueTransferCoroutine(System.Action<bool> onResult)
    {
        Dictionary<string, object> request = new Dictionary<string, object>(){
            { "usr_user_id" , Status.instance.userId },
            { "ulh" , Status.instance.loginHash },
        };

        bool isWait = true;
        bool success = false;
        Action<object> successAction = (object obj) =>
        {
            isWait = false;
            success = true;
            // The response's transfer_data entry supplies the code and its end date. The date is
            // formatted as year/month/day hours:minutes:seconds and placed into the localised
            // Title_Transfer_End_Date text.
            Data_base dao = new Data_base(obj);
            Data_transfer transfer = new Data_transfer(dao.GetData("transfer_data"));
            m_TransferCode = transfer.transfer_code;
            m_TransferIdInIssueWindow.text = m_TransferCode;
            m_EndDate.text = string.Format(Text.Get(Text.eType.Title_Transfer_End_Date),
                transfer.transfer_end_date.ToString("yyyy/MM/dd HH:mm:ss")
            );
        };
        Action<string> failedAction = (string errorString) =>
        {
            isWait = false;
            success = false;
            DispErrorMsgWindow(errorString);
        };

        // Paired with MinusCount after the wait. Both callbacks clear isWait, so the count is
        // decremented on success and failure alike.
        Connecting.PlusCount(0f);

        // 起動直後に画面の切り替わりエフェクトが表示が切られてしまったため、２秒後に通信を投げるように変更
        yield return 
            new WaitForSeconds( 2f);
        ServerAccess.Request("user/issuanceCode", request, successAction, failedAction);

        while (isWait)
        {
            yield return null;
        }
        Connecting.MinusCount();

		if (onResult != null)
        {
            onResult(success);
        }
    }
    # endregion

    /// <summary>
    /// Takes transfer_user_data from the response and switches Status to that user's id and login
    /// hash before ApplyParameter runs.
    /// </summary>
    private void SetupTransfer(object obj)
    {
        Data_base tr_dao = new Data_base(obj);
        Data_user_transfer transferUser = new Data_user_transfer(tr_dao.GetData("transfer_user_data"));

        Status.instance.userId = transferUser.usr_user_id;
        Status.instance.loginHash = transferUser.user_login_hash;

        Status.instance.ApplyParameter();
    }

    // メニューで外から開けるウィンドウがあるかチェック
    private YieldInstruction CloseShowingMenuWindow()
    {
        // Checks the windows in the order choice, set, issue and closes only the first open one.
        // With none open it returns null, and yielding null waits a single frame.
        YieldInstruction yi = null;

        if (m_TransferAccountWindow.IsOpen())
        {
            yi = m_TransferAccountWindow.Close();
        }
        else if (m_SetTransferAccountWindow.IsOpen())
        {
            yi = m_SetTransferAccountWindow.Close();
        }
        else if (m_IssueTransferAccountWindow.IsOpen())
        {
            yi = m_IssueTransferAccountWindow.Close();
        }

        return yi;
    }
}
