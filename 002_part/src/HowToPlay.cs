/*
 * Shows a six-page how-to-play sequence, with one prefab window per page and one page visible at a
 * time. Init resets everything to page 0. Open and Close play the popup animations and return a
 * YieldInstruction that callers can wait on. ButtonNext and ButtonPrev start coroutines that slide
 * the current page out and its neighbour in. The shared index current picks the window, page
 * sprite and Animation acted on, and the touch guard collider is enabled while any of these
 * animations runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HowToPlay : MonoBehaviour
{
    //[方式]
    //ルール説明はPrefabが1pageごとに作られているので、それを並べているものとみなします。一つ前に戻るボタンがあり、次へ進む矢印もあります。[方式ここまで]


    private const int PAGE_MAX = 6;

    //ウィンドウを移動する時の、移動時間をスピードとして定義しています。
    //もし、更にゆっくり移動して欲しい場合はこの値を小さくしてください。
    //逆に、移動を早めたい場合はこの値を大きくしてください。
    private const float speed = 3f;

    //移動を終了する場合に、目標地点の何Pixcel以内だったら終了するかを定義します。
    private const float thresh = 1f;

    [SerializeField]
    Transform Anchor_L;

    [SerializeField]
    Transform Anchor_C;

    [SerializeField]
    Transform Anchor_R;

    /// <summary>
    /// Each of these arrays holds PAGE_MAX (6) entries indexed by current, from 0 to 5, with 5 as
    /// the last page. Pages before current are sent to Anchor_L and pages after it wait at
    /// Anchor_R, so a next move brings the new page in from the right and a previous move brings it
    /// in from the left.
    /// </summary>
    [SerializeField]
    GameObject[] win = new GameObject[PAGE_MAX];

    [SerializeField]
    Animation[] anim = new Animation[PAGE_MAX];

    [SerializeField]
    GameObject arrow_L;

    [SerializeField]
    GameObject arrow_R;

    [SerializeField]
    UISprite[] pageSprites = new UISprite[PAGE_MAX];

    [SerializeField]
    BoxCollider touchGardCollider;

    public bool isShowing { get; private set; }

    int current;

    System.Action lastPageCallBack;
    System.Action noneLastPageCallBack;
    System.Action backButtonCallBack;

    /// <summary>
    /// Each flag is set when a press is accepted and cleared when the matching coroutine finishes,
    /// so repeated taps during a slide are ignored.
    /// </summary>
    bool isPushedButtonNext;
    bool isPushedButtonPrev;

    /// <summary>
    /// Must run before Open. Page 0 goes to the centre with its sprite opaque. Every other page is
    /// hidden at Anchor_R with its first child's children reset to unit scale and active. Only the
    /// right arrow is shown.
    /// </summary>
    public void Init(System.Action lastPage, System.Action noneLastPage, System.Action backButton)
    {
        lastPageCallBack = lastPage;
        noneLastPageCallBack = noneLastPage;
        backButtonCallBack = backButton;

        current = 0;

        win[0].transform.localPosition = Anchor_C.localPosition;
        pageSprites[0].alpha = 1.0f;
        win[0].SetActive(true);

        for (int i = 1; i < PAGE_MAX; i++)
        {
            win[i].transform.localPosition = Anchor_R.localPosition;

            foreach (Transform child in win[i].transform.GetChild(0))
            {
                child.localScale = Vector3.one;
                child.gameObject.SetActive(true);
            }

            pageSprites[i].alpha = 0.0f;
            win[i].SetActive(false);
        }

        arrow_L.SetActive(false);
        arrow_R.SetActive(true);
        // Left enabled here; OpenAnime disables it once Popup_In has finished.
        touchGardCollider.enabled = true;
    }

    /// <summary>
    /// Example from page 4: page 4 slides to Anchor_L and is hidden, and current becomes 5, which
    /// equals PAGE_MAX - 1. The right arrow is then hidden and lastPageCallBack runs, and page 5
    /// slides from Anchor_R to the centre.
    /// </summary>
    IEnumerator ChangeNext()
    {
        touchGardCollider.enabled = true;

        yield return StartCoroutine(JalveTo.MoveActionCoroutine(win[current], Anchor_L.localPosition, speed, thresh));

        pageSprites[current].alpha = 0.0f;
        win[current].SetActive(false);

        current++;

        if (current == (PAGE_MAX - 1))
        {
            arrow_R.SetActive(false);
            if (lastPageCallBack != null)
            {
                lastPageCallBack();
            }
        }

        arrow_L.SetActive(true);
        win[current].SetActive(true);
        pageSprites[current].alpha = 1.0f;

        yield return StartCoroutine(JalveTo.MoveActionCoroutine(win[current], Anchor_C.localPosition, speed, thresh));

        touchGardCollider.enabled = false;

        isPushedButtonNext = false;
    }

    IEnumerator ChangePrev()
    {
        touchGardCollider.enabled = true;

        yield return StartCoroutine(JalveTo.MoveActionCoroutine(win[current], Anchor_R.localPosition, speed, thresh));

        pageSprites[current].alpha = 0.0f;
        win[current].SetActive(false);

        // Fires only when leaving page 5, and is checked before current is decremented.
        if (current == (PAGE_MAX - 1) && noneLastPageCallBack != null)
        {
            noneLastPageCallBack();
        }

        current--;

        if (0 >= current)
        {
            arrow_L.SetActive(false);
        }

        arrow_R.SetActive(true);
        win[current].SetActive(true);
        pageSprites[current].alpha = 1.0f;

        yield return StartCoroutine(JalveTo.MoveActionCoroutine(win[current], Anchor_C.localPosition, speed, thresh));

        touchGardCollider.enabled = false;

        isPushedButtonPrev = false;
    }

    /// <summary>
    /// A page change is not started while the current page is playing Popup_Out, which CloseAnime
    /// plays.
    /// </summary>
    void ButtonNext()
    {
        if (isPushedButtonNext)
        {
            return;
        }
        isPushedButtonNext = true;
        SoundManager.PlaySE(SoundManager.eSeResource.Select);
        if (!anim[current].IsPlaying("Popup_Out"))
        {
            StartCoroutine("ChangeNext");
        }
    }

    void ButtonPrev()
    {
        if (isPushedButtonPrev)
        {
            return;
        }
        isPushedButtonPrev = true;
        SoundManager.PlaySE(SoundManager.eSeResource.Select);
        if (!anim[current].IsPlaying("Popup_Out"))
        {
            StartCoroutine("ChangePrev");
        }
    }

    void ButtonClose()
    {
        if (backButtonCallBack != null)
        {
            backButtonCallBack();
        }
    }

    public YieldInstruction Open(System.Action callBack = null)
    {
        return StartCoroutine(OpenAnime(callBack));
    }

    /// <summary>
    /// Always animates anim[0], matching Init, which resets current to 0.
    /// </summary>
    IEnumerator OpenAnime(System.Action callBack = null)
    {
        isShowing = true;
        touchGardCollider.enabled = true;

        anim[0].Play("Popup_In");

        while (anim[0].isPlaying)
        {
            yield return null;
        }

        touchGardCollider.enabled = false;

        if (callBack != null)
        {
            callBack();
        }
    }

    public YieldInstruction Close(System.Action callBack = null)
    {
        return StartCoroutine(CloseAnime(callBack));
    }

    /// <summary>
    /// Animates the page showing now, which need not be page 0.
    /// </summary>
    IEnumerator CloseAnime(System.Action callBack = null)
    {
        touchGardCollider.enabled = true;

        anim[current].Play("Popup_Out");

        while (anim[current].isPlaying)
        {
            yield return null;
        }

        touchGardCollider.enabled = false;
        isShowing = false;

        if (callBack != null)
        {
            callBack();
        }
    }
}
