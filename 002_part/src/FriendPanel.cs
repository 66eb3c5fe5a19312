/*
 * Declares Inspector references to one friend entry's name, score, stage, last-login and status
 * labels and its request, cancel, delete and response button messages; it defines no behaviour of
 * its own.
 */
using UnityEngine;

public class FriendPanel : MonoBehaviour
{
    #region SerializeField

    [SerializeField]
    private UILabel lbName;
    [SerializeField]
    private UILabel lbScore;
    [SerializeField]
    private UILabel lbStage;
    [SerializeField]
    private UILabel lbLastLogin;
    [SerializeField]
    private UILabel lbStatus;
    [SerializeField]
    UIButtonMessage uibmRequest;
    [SerializeField]
    UIButtonMessage uibmCancel;        // 申請を取り消す
    [SerializeField]
    UIButtonMessage uibmDelete;        // 友達を削除
    [SerializeField]
    UIButtonMessage uibmResponse;

    #endregion
}
