/*
 * Assembles the whole scene on a freshly reset engine. It sets the screen size, creates the
 * objects and their game scripts, and wires the scripts' public fields to child objects,
 * placeholder sprites, sound sources and atlases, then runs one frame. Four helpers do the
 * repeated work: Make adds a child at a local position, Sprite adds a named sprite, Sound adds a
 * source with a named clip, and Atlas gives every listed sprite one pixel size. Creation order
 * matters, because the engine runs behaviours in the order they were added.
 */
using UnityEngine;

/// <summary>
/// The game's scene, built in code as Unity would load it: the game's own scripts with every
/// inspector field joined. The art is blank placeholders with pixel sizes.
/// </summary>
public static class GameScene
{
    // Builds the scene on an empty engine and runs its first frame.
    public static void Build(int width = 640, int height = 960)
    {
        // Reset clears all objects, behaviours, pending invokes and prints and reseeds the random
        // generator with its default seed, so repeated builds replay the same random sequence.
        Engine.Reset();
        Screen.width = width;
        Screen.height = height;

        // Constants first: its Start fills the atlas tables that the other scripts read.
        Constants constants = new GameObject("Constants").AddComponent<Constants>();
        // Ranks are padded to two digits: rank 3 fills the field "ghost03" with an atlas named for
        // GHOST_SPRITE_NAME[2]. Each rank needs a public field of that name on Constants, or
        // GetField gives null and the call throws.
        for (int rank = 1; rank <= Constants.MAX_RANK; rank++)
            typeof(Constants).GetField("ghost" + rank.ToString("D2")).SetValue(constants, Atlas("ghost" + rank.ToString("D2"), 200, 200, Constants.GHOST_SPRITE_NAME[rank - 1]));
        // The human atlases use 100 by 160, the same size as the human collider and body scale
        // below.
        constants.human01 = Atlas("human01", 100, 160, Constants.HUMAN_SPRITE_NAME[0]);
        constants.human02 = Atlas("human02", 100, 160, Constants.HUMAN_SPRITE_NAME[1]);

        // GameMain before Ghost: Ghost sets moreGameStateRankup in every Update.
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        // The camera's own AudioSource is handed to GameMain as the background music.
        AudioSource bgm = camera.AddComponent<AudioSource>();
        GameMain main = camera.AddComponent<GameMain>();
        main.bgm = bgm;
        GameObject sound = Make("btSound", camera, 120, 200);
        main.soundButton = sound.AddComponent<UIImageButton>();
        main.soundSprite = Sprite(sound, "oto1");
        main.btBlog = Make("btBlog", camera, -120, 0);
        main.btOsusume = Make("btOsusume", camera, -40, 0);
        main.btBack = Make("btBack", camera, 40, 0);
        main.btTweet = Make("btTweet", camera, 120, 0);
        main.moreGameWindow = Make("MoreGameWindow", camera, 0, 0);
        main.moreGameWindow.AddComponent<Animation>();
        // Hidden from the start, so Find, "click" and the frame loop skip it until something
        // activates it.
        main.moreGameWindow.SetActive(false);
        main.dbg_Screen = Make("dbg_Screen", camera, 0, 0).AddComponent<UILabel>();
        main.dbg_dispScale = Make("dbg_dispScale", camera, 0, 0).AddComponent<UILabel>();
        main.dbg_bottom = Make("dbg_bottom", camera, 0, 0).AddComponent<UILabel>();
        main.dbg_hamidashi = Make("dbg_hamidashi", camera, 0, 0).AddComponent<UILabel>();
        main.dbg_result = Make("dbg_result", camera, 0, 0).AddComponent<UILabel>();

        GameObject splash = new GameObject("Splash");
        Sprite(splash, "splash");
        splash.AddComponent<StartApp>();

        GameObject ghostObj = new GameObject("Ghost");
        Ghost ghost = ghostObj.AddComponent<Ghost>();
        // The sprite starts with no name.
        ghost.charaSprite = Sprite(Make("sprite", ghostObj, 0, 0), null);
        ghost.attSE = Sound(ghostObj, "att");
        ghost.soulTapSE = Sound(ghostObj, "soulTap");
        GameObject rankupBack = new GameObject("RankupBack");
        ghost.rankupBackPanel = rankupBack.AddComponent<UIPanel>();
        rankupBack.SetActive(false);
        GameObject prev = new GameObject("PrevGhost");
        ghost.prevGhostPanel = prev.AddComponent<UIPanel>();
        ghost.prevGhost = Sprite(Make("sprite", prev, 0, 0), null);
        prev.SetActive(false);

        GameObject gaugeObj = new GameObject("Gauge");
        // The number atlas holds the ten digits and a slash, all 9 by 13 pixels.
        gaugeObj.AddComponent<Gauge>().numAtlas = Atlas("number", 9, 13, "no0", "no1", "no2", "no3", "no4", "no5", "no6", "no7", "no8", "no9", "slash");
        // The bar is a child of the Gauge object, but Ghost holds the reference to it.
        ghost.gaugeSprite = Sprite(Make("GaugeBar", gaugeObj, 0, 229), "gauge");

        // The human prefab is a template out of the running scene.
        Humans humans = new GameObject("Humans").AddComponent<Humans>();
        // The panel is a root object, not a child of Humans.
        humans.parentPanel = new GameObject("HumanPanel");
        humans.parentPanel.AddComponent<UIPanel>();
        GameObject human = new GameObject("Human");
        Human_Obj humanObj = human.AddComponent<Human_Obj>();
        // The collider matches the body sprite's 100 by 160 scale.
        human.AddComponent<BoxCollider>().size = new Vector3(100, 160, 1);
        humanObj.charaSprite = Sprite(Make("body", human, 0, 0), null);
        humanObj.charaSprite.transform.localScale = new Vector3(100, 160, 1);
        GameObject soul = Make("soul", human, -60, 100);
        soul.transform.localScale = new Vector3(85, 142, 1);
        humanObj.soulSprite = Sprite(soul, "soul");
        soul.SetActive(false);
        // This must come after the whole template is built: a child made later would still join
        // the running scene. Until then, none of the template's scripts run and Find cannot see
        // it.
        Engine.MakePrefab(human);
        humans.humanPrefab = human;

        // One scroll object is at once the body, the clipping panel and the grid of pages.
        GameObject blogObj = new GameObject("Blog");
        Blog blog = blogObj.AddComponent<Blog>();
        blogObj.AddComponent<Animation>();
        GameObject scroll = Make("Scroll", blogObj, 0, 0);
        blog.body = scroll;
        blog.panel = scroll.AddComponent<UIPanel>();
        // The outer clip is shared by all pages; each page adds its own 300 by 400 clip below.
        blog.panel.clipRange = new Vector4(0, 28, 320, 356);
        blog.grid = scroll.AddComponent<UIGrid>();
        // With maxPerLine left at 0, Reposition lays the pages in one row, 320 apart, in name
        // order. The two-digit names keep that order right: "rank10" sorts after "rank09", where
        // "rank10" would come before "rank2".
        blog.grid.cellWidth = 320;
        blog.grid.cellHeight = 400;
        blog.bodyScrl = new UIPanel[Constants.MAX_RANK];
        blog.bodyScrlBar = new GameObject[Constants.MAX_RANK];
        for (int i = 0; i < Constants.MAX_RANK; i++)
        {
            GameObject page = Make("rank" + (i + 1).ToString("D2"), scroll, 0, 0);
            blog.bodyScrl[i] = Make("scroll", page, 0, 0).AddComponent<UIPanel>();
            blog.bodyScrl[i].clipRange = new Vector4(0, 0, 300, 400);
            // The bar sits at x 150, half the page's 300-pixel scroll width.
            blog.bodyScrlBar[i] = Make("bar", page, 150, 0);
            blog.bodyScrlBar[i].transform.localScale = new Vector3(8, 400, 1);
        }
        blog.newSprite = Make("New", blogObj, 0, 0);
        Sprite(blog.newSprite, "new");
        blog.btLeft = Make("btLeft", blogObj, -140, 0);
        blog.btRight = Make("btRight", blogObj, 140, 0);

        new GameObject("Osusume").AddComponent<ShowAds_Osusume>();
        new GameObject("AdBanner").AddComponent<ShowAds_Click>();

        // This first frame runs every Start, Constants' first, and then one Update of each
        // behaviour.
        Engine.Frame();
    }

    /// <summary>
    /// The position is local to the parent, with z always 0.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static UISprite Sprite(GameObject go, string spriteName)
    {
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    static AudioSource Sound(GameObject go, string clip)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        // The clip is only a name, which is what the recorded sound lines print.
        source.clip = new AudioClip { name = clip };
        return source;
    }

    static UIAtlas Atlas(string name, float width, float height, params string[] sprites)
    {
        UIAtlas atlas = new UIAtlas { name = name };
        // Every sprite gets the same size, and a repeated name keeps a single entry.
        foreach (string sprite in sprites) atlas.sprites[sprite] = new Vector2(width, height);
        return atlas;
    }
}
