/*
 * A numbered list entry whose number is stored as label text padded to three digits, so 7 becomes
 * "007" and reads back as 7.
 */
using UnityEngine;

public class TipsListPanel : MonoBehaviour
{
    [SerializeField]
    UILabel label;

    // 番号
    public int number
    {
        get { return int.Parse(label.text); }
        set { label.text = value.ToString("000"); }
    }

    [SerializeField]
    UIButtonMessage uibm;

    // タップ時のターゲット
    public GameObject buttonTarget
    {
        get { return uibm.target; }
        set { uibm.target = value; }
    }
}
