/*
 * Drives a horizontally paged blog popup in which every page is 320 units wide and the page count
 * equals the saved ghost rank. Start stretches each scroll panel's clip height by the
 * bottom-button offset and scales the scroll bars by the same ratio. ShowBlog sizes the grid,
 * jumps to the last page and plays the show animation. The arrow methods tween the body one page
 * and move the clip window with it. While showFlg is set between ShowBlog and HideBlog, Update
 * shows or hides the arrows by page.
 */
using UnityEngine;

/// <summary>
/// ブログ説明
/// </summary>
public class Blog : MonoBehaviour
{
    /// <summary>
    /// Gridスクリプト
    /// </summary>
    public UIGrid grid;

    /// <summary>
    /// panelスクリプト
    /// </summary>
    public UIPanel panel;

    /// <summary>
    /// アニメーションするポップアップ全体
    /// </summary>
    public GameObject body;

    /// <summary>
    /// 新規のSprite
    /// </summary>
    public GameObject newSprite;

    /// <summary>
    /// Left arrow, right arrow
    /// </summary>
    public GameObject btLeft, btRight;

    /// <summary>
    /// [展開中]|[Horizontal] Scroll
    /// </summary>
    public UIPanel[] bodyScrl;
    public GameObject[] bodyScrlBar;
    private bool showFlg;

    void Start()
    {
        showFlg = false;
        float chOffset = -GameMain.bottomBtY - Constants.BASE_BOTTOM_BT_POS_Y;
        // The ratio comes from the first panel only, so bodyScrl must not be empty; with a height
        // of 356 and an offset of 44 it gives 400/356, about 1.12.
        float scl = (bodyScrl[0].clipRange.w + chOffset) / bodyScrl[0].clipRange.w;
        foreach (UIPanel p in bodyScrl)
        {
            Vector4 cr = p.clipRange;
            float cw = cr.w + chOffset;
            // Shifting the centre down by half the added height keeps the top edge fixed, so the
            // panel only grows downward.
            p.clipRange = new Vector4(cr.x, cr.y - chOffset / 2, cr.z, cw);
        }
        foreach (GameObject obj in bodyScrlBar)
        {
            Vector3 ls = obj.transform.localScale;
            obj.transform.localScale = new Vector3(ls.x, ls.y * scl, ls.z);
        }
    }

    void Update()
    {
        if (!showFlg)
        {
            return;
        }
        Vector3 pp = body.transform.localPosition;
        // A zero fractional part means the body rests exactly on a page boundary, so arrows are
        // only updated once a tween has finished; x = -640 gives page 2.
        if (-pp.x / 320 - Mathf.FloorToInt(-pp.x / 320) == 0)
        {
            if (Mathf.FloorToInt(-pp.x) / 320 == 0)
            {
                if (btLeft.activeSelf)
                {
                    btLeft.SetActive(false);
                }
            }
            else
            {
                if (!btLeft.activeSelf)
                {
                    btLeft.SetActive(true);
                }
            }
            // maxPerLine - 1 is the index of the last page, where the right arrow is hidden.
            if (Mathf.FloorToInt(-pp.x) / 320 == grid.maxPerLine - 1)
            {
                if (btRight.activeSelf)
                {
                    btRight.SetActive(false);
                }
            }
            else
            {
                if (!btRight.activeSelf)
                {
                    btRight.SetActive(true);
                }
            }
        }
    }

    private void ShowBlog()
    {
        showFlg = true;
        int ghostRank = PlayerPrefs.GetInt(Constants.SAVE_GHOST_RANK, 1);
        grid.maxPerLine = ghostRank;
        grid.Reposition();
        // Opens on the newest page; rank 3 puts the grid at x = -640 and the clip centre at 640.
        grid.transform.localPosition = new Vector3(-320 * (ghostRank - 1), 0, 0);
        // Set clip range
        panel.clipRange = new Vector4(320 * (ghostRank - 1), 28, 320, 356);
        GameObject popObj = GameObject.Find("rank" + ghostRank.ToString("D2"));
        newSprite.transform.parent = popObj.transform;
        newSprite.transform.localPosition = new Vector3(Constants.BASE_NEW_SPRITE_POS_X, Constants.BASE_NEW_SPRITE_POS_Y, Constants.BASE_NEW_SPRITE_POS_Z);
        Animation ani = this.gameObject.GetComponent<Animation>();
        ani.Play("showBlog");
    }

    private void HideBlog()
    {
        showFlg = false;
        Animation ani = this.gameObject.GetComponent<Animation>();
        ani.Play("hideBlog");
    }

    private void LeftArrow()
    {
        Vector3 pp = body.transform.localPosition;
        // Presses that come while the body is between pages are ignored.
        if (-pp.x / 320 - Mathf.Floor(-pp.x / 320) != 0)
        {
            return;
        }
        print(-pp.x / 320 - Mathf.FloorToInt(-pp.x / 320));
        if (Mathf.FloorToInt(-pp.x) / 320 > 0)
        {
            Vector3 pp2 = new Vector3(pp.x + 320, pp.y, pp.z);
            TweenPosition.Begin(body, 0.5f, pp2);
            // Set clip range
            panel.clipRange = new Vector4(-(pp.x + 320), 28, 320, 356);
        }
    }

    private void RightArrow()
    {
        Vector3 pp = body.transform.localPosition;
        if (-pp.x / 320 - Mathf.FloorToInt(-pp.x / 320) != 0)
        {
            return;
        }
        print(-pp.x / 320 - Mathf.FloorToInt(-pp.x / 320));
        if (Mathf.FloorToInt(-pp.x) / 320 < grid.maxPerLine - 1)
        {
            Vector3 pp2 = new Vector3(pp.x - 320, pp.y, pp.z);
            TweenPosition.Begin(body, 0.5f, pp2);
            // Set clip range
            panel.clipRange = new Vector4(-(pp.x - 320), 28, 320, 356);
        }
    }

    void SendTweet()
    {
        int ghostRank = PlayerPrefs.GetInt(Constants.SAVE_GHOST_RANK, 1);
        // The message is picked by rank - 1, so rank 1 uses the first entry.
        SocialConector.PostMessage(SocialConector.ServiceType.Twitter, Constants.TWEET_STRING[ghostRank - 1], "http://www.apps.example/android/index.html");
    }

    void OnPress()
    {
        Vector3 pp = body.transform.localPosition;
        // A press that lands mid-tween snaps x down to a whole unit.
        if (-pp.x / 320 - Mathf.Floor(-pp.x / 320) != 0)
        {
            body.transform.localPosition = new Vector3(Mathf.FloorToInt(pp.x), pp.y, pp.z);
        }
    }
}
