using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing the game does, played through the example's scene.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void Launch_ShowsTheSplashFiveSecondsThenFadesItOutInOne()
    {
        Start();
        Assert.True(Printed("GameFeatUnityPlugin.activateGF(com.unity3d.player.UnityPlayer.currentActivity, True, True, True)"));
        // Run adds to the clock, so the checks fall at 5.5, 5.9 and 6.1 s: the fade has begun by
        // 5.5 s and ends between 5.9 and 6.1 s, which brackets a five-second wait and a one-second
        // fade.
        Run(5.5f);
        Assert.True(Find("Splash").GetComponent<UISprite>().alpha < 1);
        Run(0.4f);
        Assert.NotNull(Find("Splash"));
        Run(0.2f);
        Assert.Null(Find("Splash"));
    }

    [Fact]
    public void Launch_ATapOnTheSplashFadesItAtOnceInHalfASecond()
    {
        Start();
        Run(1);
        // Tapped at 1 s, the splash is still there at 1.45 s and gone at 1.55 s, so a tap starts a
        // half-second fade without the five-second wait.
        Send("Splash", "OnClick");
        Run(0.45f);
        Assert.NotNull(Find("Splash"));
        Run(0.1f);
        Assert.Null(Find("Splash"));
    }

    /// <summary>
    /// The two rows differ by 44.444 in each value: on the taller screen the button row sits 44.444
    /// lower and the blog scroll grows by the same 44.444.
    /// </summary>
    [Theory]
    [InlineData(640, 960, -163.5f, 400f)]
    [InlineData(720, 1280, -207.944f, 444.444f)]
    public void Layout_SetsTheButtonRowAndStretchesTheBlogIntoTheRoomLeft(int width, int height, float bottomBtY, float scrollHeight)
    {
        Start(width, height);
        Assert.Equal(bottomBtY, GameMain.bottomBtY, 2);
        Assert.Equal(bottomBtY, Find("btTweet").transform.localPosition.y, 2);
        Blog blog = Find("Blog").GetComponent<Blog>();
        Assert.All(blog.bodyScrl, p => Assert.Equal(scrollHeight, p.clipRange.w, 2));
        Assert.Equal(scrollHeight, blog.bodyScrlBar[11].transform.localScale.y, 2);
    }

    [Fact]
    public void Sound_TurnsOffAndStaysOffAfterARestart()
    {
        Start();
        Assert.True(Find("Camera").GetComponent<AudioSource>().isPlaying);
        Send("Camera", "ChangeSoundState");
        Assert.False(Find("Camera").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("oto2", Find("btSound").GetComponent<UIImageButton>().pressedSprite);
        // The constructor runs once per test, so this second Start rebuilds the scene on the same
        // prefs file and reads back the off state saved by the first toggle.
        Start();
        Assert.False(Find("Camera").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("oto2", Find("btSound").GetComponent<UISprite>().spriteName);
        Send("Camera", "ChangeSoundState");
        Assert.Equal(Constants.SOUND_ON, PlayerPrefs.GetInt(Constants.SAVE_SOUND_VOLUME));
    }

    [Fact]
    public void Humans_ThreeOnTheFirstLaunchThenOneEveryTenSeconds()
    {
        Start();
        // Empty prefs make a first launch, which gives three humans; ten seconds add one, and the
        // saved count follows at 4.
        Assert.Equal(3, Humans.Count);
        Run(10);
        Assert.Equal(4, Humans.Count);
        Assert.Equal(4, PlayerPrefs.GetInt(Constants.SAVE_SHOW_HUMAN_CNT));
    }

    [Fact]
    public void Wandering_WalksStayInsideTheFieldWithDepthFromY()
    {
        Start();
        int walks = 0;
        // 120 steps of 0.5 s sample 60 s of play; a character is checked only while it is in
        // STATE_MOVE with an enabled TweenPosition, whose to is the walk's target.
        for (int i = 0; i < 120; i++)
        {
            Run(0.5f);
            foreach (Character c in Humans.Cast<Character>().Append(Find("Ghost").GetComponent<Ghost>()))
            {
                TweenPosition tp = c.GetComponent<TweenPosition>();
                if (c.state != Constants.STATE_MOVE || tp == null || !tp.enabled) continue;
                walks++;
                Vector2 size = c.CalcSpriteSize();
                // The target keeps the whole sprite in the field: x within 160 less half its width
                // on either side, y between 21.5 above the button row and 140, each with 0.01 of
                // slack.
                Assert.InRange(tp.to.x, -160 + size.x / 2 - 0.01f, 160 - size.x / 2 + 0.01f);
                Assert.InRange(tp.to.y, GameMain.bottomBtY + 21.5f + size.y / 2 - 0.01f, 140 - size.y / 2 + 0.01f);
                // Depth comes from the sprite's bottom edge clamped to ±240: an edge at −240 gives
                // z −1, at 0 gives −0.5 and at 240 gives 0, so lower characters get a more
                // negative z.
                Assert.Equal(-(240 - Math.Clamp(tp.to.y - size.y / 2, -240, 240)) / 480, tp.to.z, 3);
            }
        }
        // walks counts samples, not distinct walks; more than 100 keeps the test from passing with
        // nothing checked.
        Assert.True(walks > 100);
    }

    [Fact]
    public void Attack_SendsTheGhostBesideTheHumanWhichFallsAndShowsItsSoul()
    {
        Start();
        Run(0.1f);
        Human_Obj human = Humans[0];
        human.gameObject.SendMessage("OnClick");
        Run(0.3f);
        human.gameObject.SendMessage("OnClick"); // ignored while under attack
        Run(0.3f);
        Assert.Equal(Constants.STATE_DAMAGE, human.state);
        Assert.StartsWith("hu_dam", human.charaSprite.spriteName);
        Run(0.1f);
        GameObject ghost = Find("Ghost");
        Assert.StartsWith("att", ghost.GetComponentInChildren<UISprite>().spriteName);
        // The ghost stands one human sprite width away on either side; precision 0 compares the
        // two values rounded to whole numbers.
        Assert.Equal(human.CalcSpriteSize().x, Math.Abs(ghost.transform.localPosition.x - human.transform.localPosition.x), 0);
        Run(1);
        Assert.Equal(Constants.STATE_SOUL, human.state);
        Assert.True(human.soulSprite.gameObject.activeSelf);
        // The fallen human is turned −90 degrees when its sprite has a positive x scale and +90
        // when flipped.
        Assert.Equal(-90 * Math.Sign(human.charaSprite.transform.localScale.x), human.charaSprite.transform.localEulerAngles.z);
    }

    [Fact]
    public void Soul_ATapRemovesTheHumanAndFillsTheGaugeBy4OnceASecondLater()
    {
        Start();
        Run(0.1f);
        Human_Obj human = Humans[0];
        human.gameObject.SendMessage("OnClick");
        Run(2);
        // Right after the two taps only two humans are outside state 6, so the tapped one changes
        // state at once, while its removal and the gauge wait a second: 0/20 at 0.9 s, 4/20 at 1.1
        // s.
        human.gameObject.SendMessage("OnClick");
        human.gameObject.SendMessage("OnClick");
        Assert.Equal(2, Humans.Count(h => h.state != 6));
        Run(0.9f);
        Assert.Equal("0/20", GaugeText());
        Run(0.2f);
        Assert.Equal(2, Humans.Count);
        Assert.Equal("4/20", GaugeText());
        Assert.Equal(0.2f, Find("GaugeBar").GetComponent<UISprite>().fillAmount, 3);
        Assert.Equal(4, PlayerPrefs.GetInt(Constants.SAVE_GHOST_EXP));
    }

    [Fact]
    public void RankUp_AFullGaugeTransformsTheGhostCarryingTheOverflow()
    {
        // 18 + 4 from one soul makes 22, past the 20 of rank 1's gauge, so the ghost ranks up and
        // carries 22 − 20 = 2 into rank 2, whose gauge holds 60.
        PlayerPrefs.SetInt(Constants.SAVE_GHOST_EXP, 18);
        Start();
        Run(0.1f);
        Collect(Humans[0]);
        Assert.True(Find("RankupBack") != null);
        Run(9);
        Assert.Null(Find("RankupBack"));
        Assert.Equal(2, PlayerPrefs.GetInt(Constants.SAVE_GHOST_RANK));
        Assert.Equal(2, PlayerPrefs.GetInt(Constants.SAVE_GHOST_EXP));
        Assert.Equal("2/60", GaugeText());
        UISprite sprite = Find("Ghost").GetComponentInChildren<UISprite>();
        Assert.Equal("ghost02", sprite.atlas.name);
        Assert.Equal(1f, sprite.color.r);
    }

    [Fact]
    public void RankUp_Rank12StaysFull()
    {
        // At rank 12, 998 + 4 would pass 1000, but the gauge stops at 1000/1000, no rank-up screen
        // opens and the rank stays 12.
        PlayerPrefs.SetInt(Constants.SAVE_GHOST_RANK, 12);
        PlayerPrefs.SetInt(Constants.SAVE_GHOST_EXP, 998);
        Start();
        Run(0.1f);
        Collect(Humans[0]);
        Assert.Null(Find("RankupBack"));
        Assert.Equal("1000/1000", GaugeText());
        Assert.Equal(1f, Find("GaugeBar").GetComponent<UISprite>().fillAmount);
        Assert.Equal(12, PlayerPrefs.GetInt(Constants.SAVE_GHOST_RANK));
    }

    [Fact]
    public void Blog_OpensOnTheNewestPageAndPagesWithTheArrows()
    {
        // At rank 3 the blog opens on page rank03 at x 640, with the body shifted to −640 to show
        // it; rank04 is checked only for its y of −400.
        PlayerPrefs.SetInt(Constants.SAVE_GHOST_RANK, 3);
        Start();
        Send("Blog", "ShowBlog");
        Run(0.1f);
        Assert.True(Printed("Animation Blog: play showBlog"));
        GameObject body = Find("Scroll");
        Assert.Equal(-640, body.transform.localPosition.x);
        Assert.Equal(new Vector3(640, 0, 0), Find("rank03").transform.localPosition);
        Assert.Equal(-400, Find("rank04").transform.localPosition.y);
        Assert.Equal("rank03", Find("New").transform.parent.name);
        Assert.Null(Find("btRight"));
        // Pages are 320 apart: from −640 one left arrow reaches −320, and the second tap sent
        // mid-slide moves it no further page.
        Send("Blog", "RightArrow"); // at the end
        Run(0.6f);
        Assert.Equal(-640, body.transform.localPosition.x);
        Send("Blog", "LeftArrow");
        Run(0.2f);
        Send("Blog", "LeftArrow"); // mid-slide
        Run(0.4f);
        Assert.Equal(-320, body.transform.localPosition.x);
        Assert.Equal(320, Find("Scroll").GetComponent<UIPanel>().clipRange.x);
        Assert.NotNull(Find("btLeft"));
        Assert.NotNull(Find("btRight"));
        Send("Blog", "LeftArrow");
        Run(0.6f);
        Send("Blog", "LeftArrow"); // at the start
        Run(0.6f);
        Assert.Equal(0, body.transform.localPosition.x);
        Assert.Null(Find("btLeft"));
        // OnPress puts the body on a whole x: −100.5 must become −101, as Mathf.Floor gives, where
        // the stub's Mathf.Round, rounding half to even, would give −100.
        body.transform.localPosition = new Vector3(-100.5f, 0, 0);
        Send("Blog", "OnPress");
        Assert.Equal(-101, body.transform.localPosition.x);
        Send("Blog", "HideBlog");
        Assert.True(Printed("Animation Blog: play hideBlog"));
    }

    [Fact]
    public void Tweet_PostsTheRanksLineWithTheUrl()
    {
        PlayerPrefs.SetInt(Constants.SAVE_GHOST_RANK, 2);
        Start();
        Send("Blog", "SendTweet");
        // The line uses TWEET_STRING at rank − 1, so rank 2 takes index 1, followed by a space and
        // the URL.
        Assert.True(Printed("SocialConector Twitter: " + Constants.TWEET_STRING[1] + " http://www.apps.example/android/index.html"));
    }

    [Fact]
    public void MoreGames_OpensWhenTheFieldIsEmptiedWithFourIconsAndCloses()
    {
        Start();
        Run(0.1f);
        // Each collect takes 3.1 s, so all three first-launch humans are gone before a fourth
        // comes at 10 s; their 12 experience is short of a rank-up.
        foreach (Human_Obj human in Humans) Collect(human);
        Run(0.1f);
        Assert.NotNull(Find("MoreGameWindow"));
        Assert.True(Printed("Animation MoreGameWindow: play"));
        foreach (int x in new[] { 80, 200, 320, 440 })
            Assert.True(Printed("setIconAd(com.unity3d.player.UnityPlayer.currentActivity, 120, 120, " + x + ", 480)"));
        Assert.True(Printed("loadIconAd("));
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.SAVE_MOREGAME_SHOW_CNT));
        Send("Camera", "hideMoreGameWindow");
        Assert.Null(Find("MoreGameWindow"));
        Assert.True(Printed("removeIconAd("));
    }

    [Fact]
    public void BackKey_ShowsTheExitPopupWhoseFinishSavesAndQuits()
    {
        Start();
        Engine.ReleaseKey(KeyCode.Escape);
        Run(0.1f);
        Assert.True(Printed("loadExitPopupAd(com.unity3d.player.UnityPlayer.currentActivity, Camera)"));
        // Each of these three callbacks is printed but leaves Engine.quit false; only
        // didFinishGameFeatPopup sets it.
        foreach (string callback in new[] { "didShowGameFeatPopup", "didCloseGameFeatPopup", "failGameFeatPopupData" })
        {
            Send("Camera", callback);
            Assert.True(Printed(callback));
        }
        Assert.False(Engine.quit);
        Send("Camera", "didFinishGameFeatPopup");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Pause_StopsTheIconAdsAndSavesTheCountResumeStartsThem()
    {
        Start();
        Run(0.1f);
        // The saved count is zeroed after launch, so the 3 read after pausing can only come from
        // the pause writing the current count.
        PlayerPrefs.SetInt(Constants.SAVE_SHOW_HUMAN_CNT, 0);
        Engine.Pause(true);
        Assert.True(Printed("stopIconAd("));
        Assert.Equal(3, PlayerPrefs.GetInt(Constants.SAVE_SHOW_HUMAN_CNT));
        Engine.Pause(false);
        Assert.True(Printed("startIconAd("));
    }

    [Fact]
    public void Ads_InitialiseTheBannerAndShowTheAppWall()
    {
        Start();
        Assert.True(Printed("AdBannerObserver.Initialize YOUR_ANDROID_MEDIA_ID 1 30"));
        Send("Osusume", "loadGF");
        Assert.True(Printed("JNI new jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController()"));
        Assert.True(Printed("GameFeatAppController.show(com.unity3d.player.UnityPlayer.currentActivity)"));
    }

    [Fact]
    public void UpdatePage_OpensTheAndroidUrl()
    {
        Start();
        Send("Camera", "OpenBrowser_Inline");
        Assert.True(Printed("OpenURL " + Constants.TWETTER_URL_ANDROID));
    }

    [Fact]
    public void Viewport_TakesItsRectFromTheAnchorsSeenByTheMainCamera()
    {
        // With the Source camera at (400, 300), size 300, on an 800 by 600 screen, world points
        // equal screen pixels: x 100/800 = 0.125, y 200/600, width 200/800 = 0.25, height 300/600
        // = 0.5.
        Engine.Reset();
        Screen.width = 800;
        Screen.height = 600;
        GameObject source = new GameObject("Source");
        source.transform.localPosition = new Vector3(400, 300, 0);
        source.AddComponent<Camera>().orthographicSize = 300;
        GameObject topLeft = new GameObject("TopLeft"), bottomRight = new GameObject("BottomRight");
        topLeft.transform.localPosition = new Vector3(100, 500, 0);
        bottomRight.transform.localPosition = new Vector3(300, 200, 0);
        GameObject view = new GameObject("View");
        Camera camera = view.AddComponent<Camera>();
        UIViewport viewport = view.AddComponent<UIViewport>();
        viewport.topLeft = topLeft.transform;
        viewport.bottomRight = bottomRight.transform;
        Engine.Frame();
        Assert.Equal(new Rect(0.125f, 200 / 600f, 0.25f, 0.5f), camera.rect);
        Assert.Equal(0.5f, camera.orthographicSize);
        viewport.bottomRight = null;
        bottomRight.transform.localPosition = new Vector3(400, 100, 0);
        Engine.Frame();
        Assert.Equal(0.5f, camera.orthographicSize);
    }

    [Fact]
    public void TiledSprite_IsAlwaysTiledAndOnlyRoundsItsSize()
    {
        Engine.Reset();
        UITiledSprite sprite = new GameObject("Tiled").AddComponent<UITiledSprite>();
        sprite.atlas = new UIAtlas();
        sprite.atlas.sprites["tile"] = new Vector2(64, 64);
        sprite.spriteName = "tile";
        sprite.transform.localScale = new Vector3(100.4f, 30.6f, 1);
        // MakePixelPerfect rounds the scale to 100 by 31 and keeps z, rather than snapping it to
        // the 64 by 64 tile.
        sprite.MakePixelPerfect();
        Assert.Equal(UISprite.Type.Tiled, sprite.type);
        Assert.Equal(new Vector3(100, 31, 1), sprite.transform.localScale);
    }
}
