/*
 * Sets up screen scaling, sound and the bottom button row at scene start, and makes Android ad
 * calls while running. Start reads the saved sound setting and derives dispScale from the real
 * screen against 320x480. It then computes bottomBtY, the logical y of the bottom buttons, which
 * Character reads to keep characters above them. Update handles the Android back key. When
 * showMoreGamesFlg is set with moreGameStateRankup at NOMAL, a saved counter opens the more-games
 * window once every MORE_GAME_SHOW_CNT_MAX requests. The other methods toggle sound, swap its icon
 * and start, stop or remove icon ads through an Android plugin class.
 */
using UnityEngine;

public class GameMain : MonoBehaviour
{
    public AudioSource bgm;
    public UIImageButton soundButton;
    public UISprite soundSprite;
    /// <summary>
    /// Current sound state, mirrored to PlayerPrefs under SAVE_SOUND_VOLUME.
    /// </summary>
    public static bool sound;

    // 広告モードにした時に一緒に移動するボタンたち
    public GameObject btBlog;
    public GameObject btOsusume;
    public GameObject btBack;
    public GameObject btTweet;

    /// <summary>
    /// dispScale is real pixels per logical unit; bottomBtY is the logical y given to the four
    /// bottom buttons.
    /// </summary>
    public static float dispScale;
    public static float bottomBtY;
    
    public GameObject moreGameWindow;
    /// <summary>
    /// Requests a more-games check; Update clears it after each check.
    /// </summary>
    public static bool showMoreGamesFlg;
    public static int moreGameStateRankup;
   

    /// <summary>
    /// Start and ShowMoreGameWindow fill these labels with the scaling figures.
    /// </summary>
    public UILabel dbg_Screen;
    public UILabel dbg_dispScale;
    public UILabel dbg_bottom;
    public UILabel dbg_hamidashi;
    public UILabel dbg_result;
    
    void Start()
    {
        //音量
        int val = PlayerPrefs.GetInt(Constants.SAVE_SOUND_VOLUME, Constants.SOUND_ON);
        // A missing key counts as SOUND_ON, so sound starts enabled on first launch.
        if (val == Constants.SOUND_ON)
        {
            sound = true;
            changeSoundButtonSprite("oto1");
            bgm.Play();
        }
        else
        {
            sound = false;
            changeSoundButtonSprite("oto2");
        }
  
        print(Screen.width + "," + Screen.height);
        dbg_Screen.text = "ScreenSize:(" + Screen.width + ", " + Screen.height + ")";


        // 右と左に黒い帯ができるので、3.5インチとかでの実行を担保する為に足りない部分を上下に伸ばす
        float adY = 0;
        // True only when both sides are exact integer multiples of 480 and 320 with the same
        // factor. E.g. 640x960 gives factor 2, a 100 pixel banner, and adY = -240 + 50 + 21.5 + 5
        // = -163.5.
        if (((Screen.height / (float)Constants.DISP_Y) - Mathf.FloorToInt(Screen.height / Constants.DISP_Y) == 0) 
            && ((Screen.width / (float)Constants.DISP_X) - Mathf.FloorToInt(Screen.width / Constants.DISP_X) == 0)
            && (Screen.height / Constants.DISP_Y == Screen.width / Constants.DISP_X))
        {
            dispScale = Screen.height / Constants.DISP_Y;
            float bannerHeight = Constants.AD_BUNNER_SIZE_Y * dispScale;

            adY = -(Constants.DISP_Y / 2) + (bannerHeight / dispScale) + Constants.BOTTOM_BT_SIZE_Y/2 + 5;
            dbg_result.text = "result:" + adY + " (320*480)";
        }
        else
        {
            // 幅に合わせる場合と高さに合わせる場合がある
            // 両方計算して小さいほうで整える
            float scaleW = Screen.width / (float)Constants.DISP_X;
            float scaleH = Screen.height / (float)Constants.DISP_Y;

            // The smaller factor makes the 320x480 area fit the screen; e.g. 640x1136 gives scaleW
            // 2 and scaleH about 2.37, so dispScale is 2.
            if (scaleW < scaleH)
            {
                dispScale = scaleW;
            }
            else
            {
                dispScale = scaleH;
            }

            
            print("dispScale:" + dispScale);
            dbg_dispScale.text = "dispScale:" + dispScale;
            
            // sukima is the spare pixel height above and below the fitted area, and hamidashi is
            // how far the banner reaches past it. For 640x1136, sukima is (1136 - 960) / 2 = 88,
            // the banner is 100 and hamidashi is 12.
            float sukima = (Screen.height - (Constants.DISP_Y * dispScale)) / 2;
            print("sukima:" + sukima);
            dbg_bottom.text = "bottom:" + sukima;

            float bannerHeight = Constants.AD_BUNNER_SIZE_Y * dispScale;

            
            float hamidashi = bannerHeight - sukima;
            print("hamidashi:" + hamidashi);
            dbg_hamidashi.text = "odd:" + hamidashi;

            if (dispScale > 0)
            {
                // Converts back to logical units: 12 / 2 = 6, so adY = -240 + 6 + 21.5 + 5 =
                // -207.5. With a zero dispScale this is skipped and adY stays 0.
                float baseHamidashi = hamidashi / dispScale;
                adY = -(Constants.DISP_Y / 2) + baseHamidashi + Constants.BOTTOM_BT_SIZE_Y/2 + 5;
                dbg_result.text = "result:" + adY;
                print("dispScale:" + dispScale);
                print("sukima:" + sukima);
                print("hamidashi:" + hamidashi);
                print("baseHamidashi:" + baseHamidashi);
                print("adY:" + adY);
            }
        }



        // 広告レクトの判定を行い広告でゲーム画面を狭めた場合は各ボタンをずらす。
        // やむなく黒い帯に左右ボタンとかもおいてみる。

        Vector3 s = btBlog.transform.localPosition;
        // Only y changes; each button keeps its x and z.
        btBlog.transform.localPosition = new Vector3(s.x, adY, s.z); 
        s = btOsusume.transform.localPosition;
        btOsusume.transform.localPosition = new Vector3(s.x, adY, s.z); 
        s = btBack.transform.localPosition;
        btBack.transform.localPosition = new Vector3(s.x, adY, s.z); 
        s = btTweet.transform.localPosition;
        btTweet.transform.localPosition = new Vector3(s.x, adY, s.z); 

        // Character uses this plus half the button height as the lowest point a sprite's bottom
        // edge may reach.
        bottomBtY = adY;

        // Clears any request so nothing opens at start.
        showMoreGamesFlg = false;
        moreGameStateRankup = Constants.MORE_GAME_RANKUP_STATE_NUTORAL;


    }
    
    void Update()
    {      

        // Androidのみ対応 Escapeキーが押されたら終了確認ポップアップを表示
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
            // Asks the plugin to show its exit popup over the current activity; the return skips
            // the more-games check this frame.
            AndroidJavaClass gameFeatPlugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            gameFeatPlugin.CallStatic("activateGF", activity, true, true, true);
            gameFeatPlugin.CallStatic("loadExitPopupAd", activity, "Camera");
            
            return;
        }
            
        // ランクアップしたのでクロスロードウィンドウ開く
        if (showMoreGamesFlg && moreGameStateRankup == Constants.MORE_GAME_RANKUP_STATE_NOMAL)
        {
            // A missing count defaults to the maximum, so the first request opens the window.
            // Afterwards the count is 1 and each request adds 1, so the window opens again on the
            // tenth request after it.
            int moregameCnt = PlayerPrefs.GetInt(Constants.SAVE_MOREGAME_SHOW_CNT, Constants.MORE_GAME_SHOW_CNT_MAX);
            if (moregameCnt >= Constants.MORE_GAME_SHOW_CNT_MAX)
            {
                ShowMoreGameWindow();
                showMoreGamesFlg = false;
                moreGameStateRankup = Constants.MORE_GAME_RANKUP_STATE_NUTORAL;
                PlayerPrefs.SetInt(Constants.SAVE_MOREGAME_SHOW_CNT, 1);
                PlayerPrefs.Save();
            }
            else
            {
                // moreGameStateRankup stays NOMAL here; only the flag is cleared.
                int val = PlayerPrefs.GetInt(Constants.SAVE_MOREGAME_SHOW_CNT);
                PlayerPrefs.SetInt(Constants.SAVE_MOREGAME_SHOW_CNT, val + 1);            
                PlayerPrefs.Save();
                showMoreGamesFlg = false;
            }
        }
    }


    //
    // ゲームフリック
    //
    private void didShowGameFeatPopup(string msg)
    {
        Debug.Log("didShowGameFeatPopup");
    }
    
    private void didCloseGameFeatPopup(string msg)
    {
        Debug.Log("didCloseGameFeatPopup");
    }
    
    private void didFinishGameFeatPopup(string msg)
    {
        Debug.Log("didFinishGameFeatPopup");
        // Saves PlayerPrefs before quitting so pending writes are kept.
        PlayerPrefs.Save();
        Application.Quit();		//アプリケーション終了
    }
    
    private void failGameFeatPopupData(string msg)
    {
        Debug.Log("failGameFeatPopupData");
    }


    //
    // 強制アップデートボタンの処理
    //
    private void OpenBrowser_Inline()
    {
        Application.OpenURL(Constants.TWETTER_URL_ANDROID);
    }

    // サウンド関連
    void ChangeSoundState()
    {
        // Flips the state, stores it, swaps the icon and stops or starts the BGM, then saves.
        if (sound)
        {
            sound = false;
            PlayerPrefs.SetInt(Constants.SAVE_SOUND_VOLUME, Constants.SOUND_OFF);
            changeSoundButtonSprite("oto2");
            bgm.Stop();
        }
        else
        {
            sound = true;
            PlayerPrefs.SetInt(Constants.SAVE_SOUND_VOLUME, Constants.SOUND_ON);
            changeSoundButtonSprite("oto1");
            bgm.Play();
        }
        PlayerPrefs.Save();
    }
    void changeSoundButtonSprite(string spriteNm)
    {
        // All four button states get the same sprite so the icon does not revert on hover, press
        // or disable.
        soundButton.normalSprite = spriteNm;
        soundButton.pressedSprite = spriteNm;
        soundButton.hoverSprite = spriteNm;
        soundButton.disabledSprite = spriteNm;
        soundSprite.spriteName = spriteNm;
    }


    //
    // なんかクロスプロモーションのメソッド
    //
    void ShowMoreGameWindow()
    {
        // ウィンドウのアニメーション開始
        moreGameWindow.SetActive(true);
        Animation  anim = moreGameWindow.GetComponent<Animation>();
        anim.Play();
            
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass gameFeatPlugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
        
        // activateGF precedes every plugin request in this class.
        gameFeatPlugin.CallStatic("activateGF", activity, true, true, true);
        gameFeatPlugin.CallStatic("initIconAd", activity);

        // Four square icons of 60 logical units are placed in a row at half the screen height,
        // starting 40 units from the left. With dispScale 2 they are 120 pixels wide at x 80, 200,
        // 320 and 440. iconY only goes to the debug label and log.
        int iconSize = (int)(60 * dispScale);
        int iconY = Screen.height - (int)(Constants.AD_BUNNER_SIZE_Y * dispScale) - iconSize;

        dbg_bottom.text = "dispScale:" + dispScale;
        dbg_hamidashi.text = "iconsize:" + iconSize;
        dbg_result.text = "iconY:"+iconY;


        print("iconY:" + iconY);
        // _width, int _height, int _x, int _y
        gameFeatPlugin.CallStatic("setIconAd", activity, iconSize, iconSize, (int)(iconSize * 0 + (40 * dispScale)), (Screen.height/2));
        gameFeatPlugin.CallStatic("setIconAd", activity, iconSize, iconSize, (int)(iconSize * 1 + (40 * dispScale)), (Screen.height/2));
        gameFeatPlugin.CallStatic("setIconAd", activity, iconSize, iconSize, (int)(iconSize * 2 + (40 * dispScale)), (Screen.height/2));
        gameFeatPlugin.CallStatic("setIconAd", activity, iconSize, iconSize, (int)(iconSize * 3 + (40 * dispScale)), (Screen.height/2));

        gameFeatPlugin.CallStatic("loadIconAd", activity);
    }

    void hideMoreGameWindow()
    {
        // Hides the window and removes the icon ads set up by ShowMoreGameWindow.
        moreGameWindow.SetActive(false);
        
        AndroidJavaClass gameFeatPlugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        gameFeatPlugin.CallStatic("activateGF", activity, true, true, true);
        gameFeatPlugin.CallStatic("removeIconAd", activity);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pausing stops the icon ads and resuming restarts them.
        if (pauseStatus)
        {
            // トリガーがオフ→オンの時とかに呼ばれる アイコン広告を止める
            AndroidJavaClass gameFeatPlugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            gameFeatPlugin.CallStatic("activateGF", activity, true, true, true);
            gameFeatPlugin.CallStatic("stopIconAd", activity);
        }
        else
        {
            // 復帰時とか アイコン広告を再開する
            AndroidJavaClass gameFeatPlugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            gameFeatPlugin.CallStatic("activateGF", activity, true, true, true);
            gameFeatPlugin.CallStatic("startIconAd", activity);
        }
    }
}
