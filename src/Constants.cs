/*
 * Holds the game's fixed numbers and tables: the 320x480 logical screen, timings, state and
 * direction codes, PlayerPrefs keys and per-rank data. Most members are constants or static
 * read-only tables usable without an instance. GHOST_ATLAS and HUMAN_ATLAS are the exception: they
 * stay null until this component's Start copies the inspector-assigned atlas fields into them.
 * Code reading them needs a Constants object in the scene that has already started.
 */
using UnityEngine;
using System;
using System.Collections.ObjectModel;
 
public class Constants : MonoBehaviour {
    // 定数定義
    public const int FPS = 60;

    public const double PI = Mathf.PI;

    /// <summary>
    /// Logical screen size. GameMain divides the real screen by these to get dispScale, and
    /// Character clamps movement to half of each.
    /// </summary>
    public const int DISP_X = 320;
    public const int DISP_Y = 480;

    public const string TWETTER_URL_ANDROID = "http://www.ghostapp.example/android/index.html";
    public const string TWETTER_URL_IPHONE = "http://www.ghostapp.example/apple/index.html";
     
    /// <summary>
    /// Banner height in logical units; GameMain multiplies it by dispScale to get pixels.
    /// </summary>
    public const float AD_BUNNER_SIZE_Y = 50;
    public const float BASE_BOTTOM_BT_POS_Y = 163.5f;

    public const float BASE_NEW_SPRITE_POS_X = -80;
    public const float BASE_NEW_SPRITE_POS_Y = 187;
    public const float BASE_NEW_SPRITE_POS_Z = -55;
    public const float BOTTOM_BT_SIZE_Y = 43;
    
    /// <summary>
    /// GameMain opens the more-games window only when its static state equals NOMAL, and resets it
    /// to NUTORAL. SHOW_CNT_MAX is how many requests pass between openings.
    /// </summary>
    public const int   MORE_GAME_RANKUP_STATE_NOMAL = 0;
    public const int   MORE_GAME_RANKUP_STATE_NUTORAL = 1;
    public const int   MORE_GAME_RANKUP_STATE_RANKUP = 2;
    public const int   MORE_GAME_SHOW_CNT_MAX = 10;


    public const int SOUND_ON = 1;
    public const int SOUND_OFF = 0;

    /// <summary>
    /// These are PlayerPrefs key names; changing one leaves values saved under the old name unread.
    /// </summary>
    public const string SAVE_SOUND_VOLUME = "soundVolume";
    public const string SAVE_SHOW_HUMAN_CNT = "showHumanCnt";
    public const string SAVE_LAST_ADD_HUMAN_DT = "lastAddHumanDt";
    public const string SAVE_GHOST_RANK = "ghostRank";
    public const string SAVE_GHOST_EXP = "ghostEXP";
    public const string SAVE_MOREGAME_SHOW_CNT = "MOREGAME_SHOW_CNT";


    // 黒板の抽選範囲
    public const float DESK_AREA_Y = 100;
 
	// テクスチャ配列の位置
	public const int SPRITE_ARRAY_NO_WORK01 = 0;
    /// <summary>
    /// These index the inner arrays of the sprite name tables. In a ghost entry, 0 and 1 are the
    /// walk frames and 2 and 3 the attack frames. DAM01 = 2 selects the third human name, the
    /// damage frame.
    /// </summary>
    public const int SPRITE_ARRAY_NO_WORK02 = 1;
    public const int SPRITE_ARRAY_NO_ATT01  = 2;
    public const int SPRITE_ARRAY_NO_ATT02  = 3;
    public const int SPRITE_ARRAY_NO_DAM01  = 2;
    
	//ステータス番号
	public const int STATE_IDOL = 0; //待機
    public const int STATE_MOVE = 1; //移動
    public const int STATE_ATTACK = 2; //攻撃移動
    public const int STATE_ABSORPTION = 3; //攻撃
    public const int STATE_DAMAGE = 4; //ダメージ
    public const int STATE_SOUL = 5; //人間の魂
    public const int STATE_DEAD = 6;
   

    //進行方向
    public const int DIR_RIGHT = -1;
    /// <summary>
    /// These match the sign of the sprite's x scale set by Character.changeSpriteDir: right is
    /// negative, left positive.
    /// </summary>
    public const int DIR_LEFT = 1;

    //移動速度
    public const int MOVE_SPEED = 1;

    public const int EXP_BASE = 4;
    public const int MAX_RANK = 12;
    
	// 攻撃移動とかの時間
    public const float ATTACK_MOVE_TIME = 0.5f;
    public const float ATTACK_TIME = 3.0f;
    public const int   GHOST_ATTACK_ANIM_FRAME = 10;
    
	// レベルアップ関係
    public const float RANK_UP_MOVE_CENTER_TIME = 1.0f;
	public const float RANK_UP_START_CHANGE_SPRITE = 3.0f;
	public const float RANK_UP_FADEOUT_PREV_SPRITE = 3.0f;
    public const float RANK_UP_RANKUP_BACK_DISABLE = 1.0f;

    // 吸われる人
    public const int ADD_HUMAN_TIME = 10;
	public const int MAX_HUMAN_CNT = 10;
	public const int FIRST_HUMAN_CNT = 3;
    public const float HUMAN_FADEOUT_TIME = 1.0f;

    public const float SOUL_FADEIN_TIME = 1.0f;
    public const float SOUL_FADEOUT_TIME = 1.0f;
    
	// アトラス関連
    public UIAtlas ghost01;
    public UIAtlas ghost02;
    public UIAtlas ghost03;
    public UIAtlas ghost04;
    public UIAtlas ghost05;
    public UIAtlas ghost06;
    public UIAtlas ghost07;
    public UIAtlas ghost08;
    public UIAtlas ghost09;
    public UIAtlas ghost10;
    public UIAtlas ghost11;
    public UIAtlas ghost12;
    /// <summary>
    /// Filled in Start from ghost01 to ghost12, in that order.
    /// </summary>
    public static UIAtlas[] GHOST_ATLAS;
    
	// アトラス関連
    public UIAtlas human01;
    public UIAtlas human02;
    public static UIAtlas[] HUMAN_ATLAS;


    // プロパティ
    public static readonly ReadOnlyCollection<int> GHOST_MAX_EXP
        = Array.AsReadOnly(new int[] {20,60,100,400,600,650,700,750,800,900,1000,1000});


    /// <summary>
    /// GHOST_MAX_EXP, GHOST_SPRITE_SCALE, GHOST_SPRITE_NAME, TWEET_STRING and GHOST_ATLAS each have
    /// 12 entries, equal to MAX_RANK, so any index from 0 to MAX_RANK - 1 is in range for all of
    /// them.
    /// </summary>
    public static readonly ReadOnlyCollection<float> GHOST_SPRITE_SCALE
        = Array.AsReadOnly(new float[] {0.5f,0.5f,0.5f,0.5f,0.5f,0.5f,
        									0.6f,0.6f,0.6f,0.7f,0.7f,0.7f});

    // ゴーストスプライト名配列
    public static readonly ReadOnlyCollection<string[]> GHOST_SPRITE_NAME
        = Array.AsReadOnly(new string[][] {
        	new string[] {"walk01-01", "walk01-02", "att01-01", "att01-02"},
        	new string[] {"walk02-01", "walk02-02", "att02-01", "att02-02"},
        	new string[] {"walk03-01", "walk03-02", "att03-01", "att03-02"},
        	new string[] {"walk04-01", "walk04-02", "att04-01", "att04-02"},
        	new string[] {"walk05-01", "walk05-02", "att05-01", "att05-02"},
        	new string[] {"walk06-01", "walk06-02", "att06-01", "att06-02"},
        	new string[] {"walk07-01", "walk07-02", "att07-01", "att07-02"},
        	new string[] {"walk08-01", "walk08-02", "att08-01", "att08-02"},
        	new string[] {"walk09-01", "walk09-02", "att09-01", "att09-02"},
        	new string[] {"walk10-01", "walk10-02", "att10-01", "att10-02"},
        	new string[] {"walk11-01", "walk11-02", "att11-01", "att11-02"},
        	new string[] {"walk12-01", "walk12-02", "att12-01", "att12-02"}
        });

    // 人スプライト名配列
    public static readonly ReadOnlyCollection<string[]> HUMAN_SPRITE_NAME
        = Array.AsReadOnly(new string[][] {
        	new string[] {"hu_walk01-01", "hu_walk01-02", "hu_dam01-03"},
        	new string[] {"hu_walk02-01", "hu_walk02-02", "hu_dam02-03"}
        });


     // ゴースト風つぶやき
    public static readonly ReadOnlyCollection<string> TWEET_STRING
        = Array.AsReadOnly(new string[] {
        	"旧校舎で少女の霊を見てしまった…\n「霊の様子がオカシイ」",
        	"霊の手足が伸びたみたいだ…\n「霊の様子がオカシイ」",
        	"霊がぬいぐるみと同化してしまった… 「霊の様子がオカシイ」",
        	"霊の体が蛇のように変化している… 「霊の様子がオカシイ」",
        	"霊の首が伸びて変な動きをしている… 「霊の様子がオカシイ」",
        	"霊の体が芋虫みたいになった… 「霊の様子がオカシイ」",
        	"霊はまるで何かの植物のような姿になった… 「霊の様子がオカシイ」",
        	"霊の顔が集まって髪はまるでタコの足のようだ… 「霊の様子がオカシイ」",
        	"これは霊の頭なのか口なのか…分からない… 「霊の様子がオカシイ」",
        	"霊の頭が葡萄のように沢山生えている… 「霊の様子がオカシイ」",
        	"霊の体は大男のようになり体には沢山の目が付いている… 「霊の様子がオカシイ」",
        	"霊の体は無くなり頭だけが増殖してまるで蜘蛛のようだ… 「霊の様子がオカシイ」"

        });

    // 初期化
    void Start()
    {
        // Unity does not order Start between scripts by default, so a reader that runs before this
        // sees null arrays.
        GHOST_ATLAS = new UIAtlas[] {ghost01, ghost02, ghost03, ghost04, ghost05, ghost06,
                                             ghost07, ghost08, ghost09, ghost10, ghost11, ghost12};
        HUMAN_ATLAS = new UIAtlas[] {human01, human02};
    }
    
    // 更新
    void Update()
    {
    }
}
