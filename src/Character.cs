/*
 * Picks random wander targets for a character, then keeps its sprite facing and its depth in step
 * with its position. CalcArrivalPosition picks a random angle, stores it in angle, builds the
 * target point and clamps it inside the play area. changeSpriteDir() reads that same angle to flip
 * the sprite. calcZ turns a y position into a depth value. Sizes come from CalcSpriteSize, which
 * depends on state and the current scales, so the clamps and depth follow whichever sprite is
 * shown at call time.
 */
using UnityEngine;

public class Character : MonoBehaviour
{

    //スプライト
    public UISprite charaSprite;
	public UISprite soulSprite;

	//角度
    public int angle;
    
	//移動開始からの経過時間
    protected float moveTime;
  
	//状態
    public int state;

    //敵の向き
    protected int dir;

    // Use this for initialization
    void Start()
    {

    }

 
	/**
	 * 移動状態から遷移する時のメソッド
	 */
    protected virtual void ChangeMoveState() {}
  
	/**
	 * コンポーネント破棄
	 */
    protected virtual void MoveComponentDestroy() {}


	/**
	 * 移動先（移動後の座標）を計算する
	 */
	protected Vector3 CalcArrivalPosition(Vector3 nowPos, int time)
	{
		//角度（0～360）を計算
		angle = Random.Range(0,360);
		
		//角度から単位円を用いて方向を計算
		float vecX = Mathf.Cos((float)(angle * Constants.PI) / 180) * Constants.MOVE_SPEED;
		// Random.Range with ints excludes the maximum, so angle is 0 to 359. Cosine gives x and
		// minus sine gives the vertical step, so angle 90 moves straight down; with time 2 the FPS
		// multiplier makes that a move of (0, -120).
		float vecZ = - Mathf.Sin((float)(angle * Constants.PI) / 180) * Constants.MOVE_SPEED;
		
		//移動量を計算
		Vector3 moveVec = new Vector3(vecX * time * Constants.FPS, vecZ * time * Constants.FPS, 0);
		
		
		//現在地から移動量を足して到着地点を作る
		Vector3 arrivalPos = new Vector3(moveVec.x + nowPos.x, moveVec.y + nowPos.y, calcZ(moveVec.y + nowPos.y));
		
		//画面の外に出ていないかチェック。スプライトサイズによって変わるので、
		//出ている場合は移動量を調整する。+-を間違えないように注意。
		Vector2 spriteSize = CalcSpriteSize();
		// The sprite's whole width stays within ±160. Its height stays above the top of the bottom
		// buttons and below DISP_Y / 2 - DESK_AREA_Y (140). z is recomputed only when y is
		// clamped, since calcZ depends on y alone.
		if(arrivalPos.x - (spriteSize.x / 2) < -(Constants.DISP_X / 2))
		{
			arrivalPos.x = -(Constants.DISP_X / 2) + (spriteSize.x / 2);
		}
		if(arrivalPos.x + (spriteSize.x / 2) > (Constants.DISP_X / 2))
		{
			arrivalPos.x = (Constants.DISP_X / 2) - (spriteSize.x / 2);
		}
		if(arrivalPos.y - (spriteSize.y / 2) < GameMain.bottomBtY + Constants.BOTTOM_BT_SIZE_Y/2)
		{
			arrivalPos.y = GameMain.bottomBtY + Constants.BOTTOM_BT_SIZE_Y/2 + (spriteSize.y / 2);
			arrivalPos.z = calcZ(arrivalPos.y);
		}
		if(arrivalPos.y + (spriteSize.y / 2) > (Constants.DISP_Y / 2) - Constants.DESK_AREA_Y)
		{
			arrivalPos.y = (Constants.DISP_Y / 2) - Constants.DESK_AREA_Y - (spriteSize.y / 2);
			arrivalPos.z = calcZ(arrivalPos.y);
		}
	
		return arrivalPos;
	}

    //
    //  スプライト進行方向チェンジ
    //
    protected void changeSpriteDir()
    {
        // Angles with a non-negative cosine face right; 90 up to 269 face left.
        if ((angle >= 270 && angle < 360) || (angle >= 0 && angle < 90))
        {
            changeSpriteDir(Constants.DIR_RIGHT);
        }
        else
        {
            changeSpriteDir(Constants.DIR_LEFT);
        }
    }

    /// <summary>
    /// DIR_RIGHT (-1) is shown by a negative x scale and DIR_LEFT by a positive one. The sign is
    /// forced, not toggled, so repeating a direction keeps it.
    /// </summary>
    protected void changeSpriteDir(int d)
    {
        dir = d;
        Vector3 scale = charaSprite.gameObject.transform.localScale;
        if (dir == Constants.DIR_RIGHT)
        {
            if (scale.x > 0)
            {
                charaSprite.gameObject.transform.localScale = new Vector3(scale.x * -1, scale.y, scale.z);
            }
            else
            {
                charaSprite.gameObject.transform.localScale = scale;
            }
        }
        else
        {
            if (scale.x < 0)
            {
                charaSprite.gameObject.transform.localScale = new Vector3(scale.x * -1, scale.y, scale.z);
            }
            else
            {
                charaSprite.gameObject.transform.localScale = scale;
            }
        }

    }

    /**
	 * スプライトサイズを計算する
	 */
	public Vector2 CalcSpriteSize()
	{
        //   unityのスケール
        Vector3 sprite;
        if (state == Constants.STATE_DAMAGE)
        {
            // While damaged, the soul sprite is measured instead of the character sprite.
            sprite = soulSprite.gameObject.transform.localScale;
        }
        else
        {
            sprite = charaSprite.gameObject.transform.localScale;
        }
        // x may be negative from the facing flip, so the absolute value is used; e.g. sprite scale
        // (-64, 80) under an object scale of 0.5 gives (32, 40).
        if (sprite.x < 0)
        {
            sprite = new Vector3(sprite.x * -1, sprite.y, sprite.z);
		}
		Vector3 scale = gameObject.transform.localScale;
		
		//スプライトはサイズが決まっているので、unityのスケールに応じて加工する
		return new Vector2(sprite.x * scale.x, sprite.y * scale.y);
	}
	
	/**
	 * 画面奥手行を計算する
	 */
	protected float calcZ(float py)
	{
		float z = 0;
		// Takes the sprite's bottom edge clamped to ±240 and maps it to 0 at the top and 1 at the
		// bottom before negating. E.g. py 0 with height 40 gives pointY -20 and returns about
		// -0.54, so lower characters get more negative z.
		float pointY = py - CalcSpriteSize().y/2;
		if(pointY > +(Constants.DISP_Y / 2))
		{
			pointY = (Constants.DISP_Y / 2);
		}
		else if(pointY < -(Constants.DISP_Y / 2))
		{
			pointY = -(Constants.DISP_Y / 2);
		}

		//0～1
		z = ((Constants.DISP_Y/2) - pointY)/Constants.DISP_Y;
		return -z;
	}
}
