/*
 * Controls one human on the field: it spawns at a random spot, idles or walks on a random timer,
 * and reacts to taps. A first tap while it idles or walks sends the ghost to it through
 * Ghost.MoveObject and, after the ghost's dash time, plays a fall and turns it into a soul. A tap
 * on the soul sends it toward the ghost, removes it from the Humans list, grants experience
 * through Ghost.CalcAddExp and destroys it once the fade ends.
 */
using System;
using Util;
using UnityEngine;

public class Human_Obj : Character {

	public int type;

	// Use this for initialization
	private void Start () {
		transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		// Integer Range gives an x of -110..109. Y runs from just above the bottom buttons
		// (bottomBtY + half the button height + half the sprite height) to 140.
		Vector3 pos = new Vector3(UnityEngine.Random.Range(-110, 110), UnityEngine.Random.Range(GameMain.bottomBtY+Constants.BOTTOM_BT_SIZE_Y/2+CalcSpriteSize().y/2, 140), 0);
		transform.localPosition = new Vector3(pos.x, pos.y, calcZ(pos.y));

		// フィールド内の待機・移動する人間を表示する処理
		type = UnityEngine.Random.Range(0, 2);
		// type is 0 or 1 and selects this human's atlas and row of sprite names.
		charaSprite.atlas = Constants.HUMAN_ATLAS[type];
		ChangeMoveState();
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	/// <summary>
	/// 動作の変更が行われたときの処理
	/// </summary>
	protected override void ChangeMoveState () {
		CancelInvoke("ChangeMoveState");
		MoveComponentDestroy();

		// st picks idle or walk; wt of 1 to 3 seconds is both the walk time and the delay to the
		// next change.
		int st = UnityEngine.Random.Range(0, 2);
		int wt = UnityEngine.Random.Range(1, 4);
		if (st == 0) {
			state = Constants.STATE_IDOL;
			charaSprite.spriteName = Constants.HUMAN_SPRITE_NAME[type][Constants.SPRITE_ARRAY_NO_WORK01];
		} else if (st == 1) {
			state = Constants.STATE_MOVE;

			TweenPosition tp = gameObject.AddComponent<TweenPosition>();
			tp.duration = wt;
			tp.from = gameObject.transform.localPosition;
			tp.to = CalcArrivalPosition(gameObject.transform.localPosition, wt);

			changeSpriteDir();

			UISpriteAnimation ua = charaSprite.gameObject.AddComponent<UISpriteAnimation>();
			ua.framesPerSecond = 5;
			ua.namePrefix = "hu_walk";
		}
		Invoke("ChangeMoveState", wt);
	}

	/// <summary>
	/// 移動に関する他のコンポーネントを削除する
	/// </summary>
	protected override void MoveComponentDestroy () {
		charaSprite.spriteName = Constants.HUMAN_SPRITE_NAME[type][Constants.SPRITE_ARRAY_NO_WORK01];

		UISpriteAnimation ua = gameObject.GetComponentInChildren<UISpriteAnimation>();
		if (ua != null) Destroy(ua);
		TweenPosition tp = gameObject.GetComponentInChildren<TweenPosition>();
		if (tp != null) Destroy(tp);
	}

	private void OnClick () {
		// Only idle or walking humans can be attacked; switching to the damage state at once makes
		// further taps do nothing until the soul appears.
		if (state == Constants.STATE_IDOL || state == Constants.STATE_MOVE) {
			state = Constants.STATE_DAMAGE;
			// Cancels all pending calls, the wander timer included, so the human stays still for
			// the attack.
			CancelInvoke();
			MoveComponentDestroy();

			// 幽霊に攻撃指示を出す
			Ghost.MoveObject(gameObject);

			// The fall starts after ATTACK_MOVE_TIME, the same duration as the ghost's dash.
			Invoke("DamageMotion", Constants.ATTACK_MOVE_TIME);
		}

		// The first branch sets the damage state, so a single tap never runs both branches.
		if (state == Constants.STATE_SOUL) {
			state = Constants.STATE_DEAD;
			// 気絶状態から通常モードに戻る
			GameObject ghost = GameObject.Find("Ghost");
			TweenPosition tp = gameObject.AddComponent<TweenPosition>();
			tp.duration = 1.0f;
			tp.from = gameObject.transform.localPosition;
			tp.to = ghost.transform.localPosition;

			TweenAlpha ta = soulSprite.gameObject.AddComponent<TweenAlpha>();
			ta.from = 1;
			ta.to = 0.01f;
			ta.duration = Constants.SOUL_FADEOUT_TIME;

			Humans.SetRemoveArray(gameObject);
			// The delay matches the soul's fade time so the fade can finish before the object
			// goes.
			Destroy(gameObject, Constants.SOUL_FADEOUT_TIME);

			// 幽霊の経験値を得るためにここで処理
			Ghost.CalcAddExp();
		}
	}

	private void DamageMotion () {
		charaSprite.spriteName = Constants.HUMAN_SPRITE_NAME[type][Constants.SPRITE_ARRAY_NO_DAM01];

		GameObject ghost = GameObject.Find("Ghost");
		Vector3 ghostPos = ghost.transform.localPosition;
		// Turns to face the ghost, using the same 0..360 angle as Ghost.AttackChangeDir.
		float rad = Mathf.Atan2(ghostPos.y - transform.localPosition.y, ghostPos.x - transform.localPosition.x);
		angle = (int)(rad * Mathf.Rad2Deg);
		if (angle < 0) angle += 360;
		changeSpriteDir();

		Vector3 soulPos = soulSprite.transform.localPosition;
		Vector3 yourPos = gameObject.transform.localPosition;
		// Mirrors the soul's x offset when facing right, then shifts it back by any overflow past
		// -160 or 160 worked out from the offset and the human's x.
		if (dir == Constants.DIR_RIGHT) soulPos = new Vector3(-soulPos.x, soulPos.y, soulPos.z);
		if (soulPos.x + (-dir*yourPos.x) < -160) {
			float overflow = (soulPos.x + (-dir*yourPos.x) + 160);
			soulPos.x -= overflow;
		}
		if (soulPos.x - (-dir*yourPos.x) > 160) {
			float overflow = (soulPos.x - (-dir*yourPos.x) - 160);
			soulPos.x -= overflow;
		}
		soulSprite.transform.localPosition = soulPos;

		TweenRotation tr = charaSprite.gameObject.AddComponent<TweenRotation>();
		tr.from = new Vector3(0, 0, 0);
		// A quarter turn over 1 second, with its sign set by dir.
		tr.to = new Vector3(0, 0, -90*dir);
		tr.duration = 1.0f;
		tr.method = UITweener.Method.Linear;

		charaSprite.MakePixelPerfect();
		// The soul appears once the 1-second fall has finished.
		Invoke("FadeInSoulSprite", 1.0f);
	}

	/// <summary>
	/// 攻撃された時に発生する魂を徐々に表示する
	/// </summary>
	private void FadeInSoulSprite () {
		// From here on, taps go to the soul branch of OnClick.
		state = Constants.STATE_SOUL;
		TweenAlpha charaTa = charaSprite.gameObject.AddComponent<TweenAlpha>();
		charaTa.from = 1;
		charaTa.to = 0.01f;
		charaTa.duration = Constants.HUMAN_FADEOUT_TIME;

		soulSprite.gameObject.SetActive(true);
		TweenAlpha ssTa = soulSprite.gameObject.AddComponent<TweenAlpha>();
		ssTa.from = 0.01f;
		ssTa.to = 1;
		ssTa.duration = Constants.SOUL_FADEIN_TIME;

		// Moves the click box onto the soul so taps on the soul reach this object.
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
		bc.center = soulSprite.transform.localPosition;
		bc.size = new Vector3(85, 142, 1);

		TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		Vector3 yourPos = gameObject.transform.localPosition;
		tp.from = yourPos;
		// Only z changes, recomputed from the current y, over 2 seconds.
		tp.to = new Vector3(yourPos.x, yourPos.y, calcZ(yourPos.y));
		tp.duration = 2.0f;
	}
}
