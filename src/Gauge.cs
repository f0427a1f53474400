/*
 * Draws an experience figure such as 25/60 as a right-aligned row of number sprites.
 * UpdateGaugeNumber only stores the text in a static field, so it needs no instance. The next
 * Gauge Update consumes the text, destroys the previous sprite objects and builds one child per
 * character.
 */
using UnityEngine;
using System.Collections;

public class Gauge : MonoBehaviour
{
    public UIAtlas numAtlas;

    //数字オブジェクトを持たせておく場所
    private ArrayList strList;

    // Use this for initialization
    void Start()
    {
        strList = new ArrayList();
    }

    /// <summary>
    /// This is shared by all Gauge instances; the first one to update after a call draws the text
    /// and clears it.
    /// </summary>
    private static string showStr = string.Empty;

    // Update is called once per frame
    void Update()
    {
        if (showStr != string.Empty)
        {
            createNewObject();
            showStr = string.Empty;
        }
    }

    public static void UpdateGaugeNumber(int nowExp, int maxExp)
    {
        showStr = nowExp.ToString() + "/" + maxExp.ToString();
    }

    //---------------
    // private methods
    private void createNewObject()
    {
        //前表示していた文字オブジェクトを全部破棄する。
        foreach (GameObject g in strList)
        {
            // Earlier objects are destroyed so only the latest text shows.
            Destroy(g);
        }
        strList.Clear();

        char[] c = showStr.ToCharArray();

        int cnt = 0;
        //右詰で表示するため、右から表示していく
        for (int i = showStr.Length - 1; i >= 0; i--)
        {
            //表示する文字のオブジェクト作成
            GameObject go = new GameObject();
            go.transform.parent = gameObject.transform;
            go.transform.localScale = new Vector3(9, 13, 1);
            go.transform.position = Vector3.zero;
            // Characters are placed from the right, 10 units apart; for 25/60, 0 sits at x 5 and 2
            // at x -35.
            go.transform.localPosition = new Vector3(5 - (cnt * 10), 229, 0);

            //文字が表示されるスプライトを設定
            UISprite sprite = go.AddComponent<UISprite>();
            sprite.pivot = UIWidget.Pivot.Right;
            sprite.atlas = numAtlas;

            // Each digit maps to a sprite named no plus that digit; the slash has its own sprite.
            if (c[i] != '/')
            {
                sprite.spriteName = "no" + c[i];
            }
            else
            {
                sprite.spriteName = "slash";
            }

            cnt++;

            // 文字リストに破棄用で新規オブジェクト登録処理
            strList.Add(go);
        }
    }
}
