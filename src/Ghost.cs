/*
 * Drives the player's ghost: it idles or wanders on a random timer, dashes to a human and plays an
 * attack when that human is tapped, and gathers experience from soul taps into a gauge. Human_Obj
 * calls the static MoveObject and CalcAddExp, which set shared static fields that Update polls
 * each frame. When the gauge fills below the top rank, a chain of tween finish callbacks (RankUp,
 * StartChangeSprite, FadeoutRankUpSprite, rankupBackDisable, EndRankup) plays the rank-up scene
 * before wandering resumes. Rank and experience are loaded from PlayerPrefs in Start and written
 * back as they change.
 */
using System;
using Util;
using UnityEngine;

public class Ghost : Character {

	public AudioSource attSE;
	public AudioSource soulTapSE;
	public UISprite gaugeSprite;
	public UIPanel rankupBackPanel;
	public UISprite prevGhost;
	public UIPanel prevGhostPanel;

	/// <summary>
	/// These are static so the static MoveObject and CalcAddExp can set them from a human's click;
	/// Update picks them up on the next frame.
	/// </summary>
	private static GameObject attObj;
	private static int addExp;
	private static bool attFlg = false;
	private int rank;
	private int exp;
	/// <summary>
	/// Experience above the current rank's maximum, held between CalcGaugeWidth clamping exp and
	/// StartChangeSprite carrying it into the next rank.
	/// </summary>
	private int oddExp;

	// Use this for initialization
	private void Start () {
		oddExp = 0;
		// Rank is 1-based and indexes every per-rank constant array as rank-1; with no save the
		// ghost starts at rank 1 with 0 experience.
		rank = PlayerPrefs.GetInt(Constants.SAVE_GHOST_RANK, 1);
		exp = PlayerPrefs.GetInt(Constants.SAVE_GHOST_EXP, 0);

		charaSprite.atlas = Constants.GHOST_ATLAS[rank-1];
		charaSprite.spriteName = Constants.GHOST_SPRITE_NAME[rank-1][Constants.SPRITE_ARRAY_NO_WORK01];
		float sc = Constants.GHOST_SPRITE_SCALE[rank-1];
		transform.localScale = new Vector3(sc, sc, 1f);
		charaSprite.MakePixelPerfect();

		ChangeMoveState();
		CalcGaugeWidth();
	}
	
	// Update is called once per frame
	private void Update () {
		// Resets the shared rank-up state every frame; addExpGaugeUpdate and CalcGaugeWidth set
		// other values when they run between frames.
		GameMain.moreGameStateRankup = Constants.MORE_GAME_RANKUP_STATE_NUTORAL;
		if (attFlg && attObj != null) {
			// Stops wandering and strips walk components so the attack dash is the only
			// TweenPosition on the object.
			CancelInvoke("ChangeMoveState");
			MoveComponentDestroy();

			TweenPosition tp = gameObject.AddComponent<TweenPosition>();
			tp.duration = Constants.ATTACK_MOVE_TIME;
			tp.from = gameObject.transform.localPosition;
			AttackChangeDir();
			Vector3 arrPos = attObj.transform.localPosition;
			Vector2 size = attObj.GetComponentInChildren<Human_Obj>().CalcSpriteSize();
			// Facing right (angle 0..90 or 270..360) parks the ghost size.x to the left of the
			// human, otherwise to its right; e.g. angle 45, human 30 wide at x=100 gives x=70.
			if ((angle >= 0 && angle < 90) || (angle >= 270 && angle < 360)) {
				arrPos.x -= size.x;
			} else {
				arrPos.x += size.x;
			}
			// Aligns the bottoms: moves from the human's centre down half its height, up half the
			// ghost's height, plus 3.
			arrPos.y = arrPos.y - size.y / 2 + CalcSpriteSize().y / 2 + 3;
			tp.to = new Vector3(arrPos.x, arrPos.y, calcZ(arrPos.y));
			tp.eventReceiver = gameObject;
			// The tween calls StartAttackMotion by name on this object when the dash finishes.
			tp.callWhenFinished = "StartAttackMotion";
			attFlg = false;
		}

		// 人間をクリックして得た経験値をゲージに反映する処理
		if (addExp > 0) {
			if (GameMain.sound) soulTapSE.PlayOneShot(soulTapSE.clip);
			exp += addExp;
			addExp = 0;
			// Taps close together are batched: exp grows at once, but the gauge refresh and save
			// happen once, a second after the first tap.
			if (!IsInvoking("addExpGaugeUpdate")) {
				Invoke("addExpGaugeUpdate", 1.0f);
			}
		}
	}

	/// <summary>
	/// Sets the normal rank-up state first; CalcGaugeWidth may then overwrite it with the rank-up
	/// state.
	/// </summary>
	private void addExpGaugeUpdate () {
		GameMain.moreGameStateRankup = Constants.MORE_GAME_RANKUP_STATE_NOMAL;
		CalcGaugeWidth();
		PlayerPrefs.SetInt(Constants.SAVE_GHOST_EXP, exp);
	}

	private void AttackChangeDir () {
		Vector3 pos = attObj.transform.localPosition;
		// Angle from ghost to target in degrees, truncated and moved from -180..180 into 0..360; a
		// target straight below gives -90, stored as 270.
		float rad = Mathf.Atan2(pos.y - transform.localPosition.y, pos.x - transform.localPosition.x);
		angle = (int)(rad * Mathf.Rad2Deg);
		if (angle < 0) angle = angle + 360;
		changeSpriteDir();
	}

	private void StartAttackMotion () {
		AttackChangeDir();

		// Clearing the target lets the next tapped human become the new one; wandering resumes
		// after ATTACK_TIME.
		attObj = null;
		UISpriteAnimation ua = charaSprite.gameObject.AddComponent<UISpriteAnimation>();
		ua.framesPerSecond = Constants.GHOST_ATTACK_ANIM_FRAME;
		ua.namePrefix = "att";
		if (GameMain.sound) attSE.PlayOneShot(attSE.clip);
		Invoke("ChangeMoveState", Constants.ATTACK_TIME);
	}

	/// <summary>
	/// 動作の変更が行われたときの処理
	/// </summary>
	protected override void ChangeMoveState () {
		// Cancels any pending call so only one timer drives the state loop.
		CancelInvoke("ChangeMoveState");
		MoveComponentDestroy();

		// st is 0 or 1 (idle or walk) and wt is 1, 2 or 3 seconds, used both as the walk duration
		// and as the delay to the next change.
		int st = UnityEngine.Random.Range(0, 2);
		int wt = UnityEngine.Random.Range(1, 4);
		if (st == 0) {
			state = Constants.STATE_IDOL;
			charaSprite.spriteName = Constants.GHOST_SPRITE_NAME[rank-1][Constants.SPRITE_ARRAY_NO_WORK01];
			float sc = Constants.GHOST_SPRITE_SCALE[rank-1];
			transform.localScale = new Vector3(sc, sc, 1f);
			charaSprite.MakePixelPerfect();
		} else if (st == 1) {
			state = Constants.STATE_MOVE;

			TweenPosition tp = gameObject.AddComponent<TweenPosition>();
			tp.duration = wt;
			tp.from = gameObject.transform.localPosition;
			tp.to = CalcArrivalPosition(gameObject.transform.localPosition, wt);

			changeSpriteDir();

			UISpriteAnimation ua = charaSprite.gameObject.AddComponent<UISpriteAnimation>();
			ua.framesPerSecond = 5;
			ua.namePrefix = "walk";
		}
		Invoke("ChangeMoveState", wt);
	}

	/// <summary>
	/// 移動に関する他のコンポーネントを削除する
	/// </summary>
	protected override void MoveComponentDestroy () {
		// Restores the current rank's standing sprite and scale before removing animation and
		// tween components, so the ghost is not left on a walk or attack frame.
		charaSprite.spriteName = Constants.GHOST_SPRITE_NAME[rank-1][Constants.SPRITE_ARRAY_NO_WORK01];
		float sc = Constants.GHOST_SPRITE_SCALE[rank-1];
		transform.localScale = new Vector3(sc, sc, 1f);
		charaSprite.MakePixelPerfect();

		UISpriteAnimation ua = gameObject.GetComponentInChildren<UISpriteAnimation>();
		if (ua != null) Destroy(ua);
		TweenPosition tp = gameObject.GetComponentInChildren<TweenPosition>();
		if (tp != null) Destroy(tp);
	
	}

	public static void MoveObject (GameObject obj) {
		attFlg = true;
		attObj = obj;
	}

	public static void CalcAddExp () {
		addExp += Constants.EXP_BASE;
	}

	private void CalcGaugeWidth () {
		int maxExp = Constants.GHOST_MAX_EXP[rank-1];
		// At or over the cap the excess moves to oddExp and the gauge shows full; max 100 with exp
		// 130 leaves exp 100, oddExp 30. At MAX_RANK no rank-up follows.
		if (exp >= maxExp) {
			oddExp = exp - maxExp;
			exp = maxExp;
			if (rank < Constants.MAX_RANK) {
				GameMain.moreGameStateRankup = Constants.MORE_GAME_RANKUP_STATE_RANKUP;
				RankUp();
			}
		}
		gaugeSprite.fillAmount = (float)exp / maxExp;
		Gauge.UpdateGaugeNumber(exp, maxExp);
	}

	private void RankUp () {
		// Sets the static rank-up flag on Humans, then moves the ghost to the centre of the
		// screen.
		Humans.rankupMode = true;
		CancelInvoke("ChangeMoveState");
		MoveComponentDestroy();

		rankupBackPanel.gameObject.SetActive(true);
		TweenAlpha ta = rankupBackPanel.gameObject.AddComponent<TweenAlpha>();
		ta.duration = 1.0f;
		ta.from = 0.01f;
		ta.to = 1f;

		TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		tp.duration = Constants.RANK_UP_MOVE_CENTER_TIME;
		Vector3 pos = gameObject.transform.localPosition;
		tp.from = new Vector3(pos.x, pos.y, -40);
		tp.to = new Vector3(0, 0, -40);
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "StartChangeSprite";
	}

	private void StartChangeSprite () {
		MoveComponentDestroy();
		// Experience carries over only while the new rank is below MAX_RANK; reaching the top
		// keeps exp at the old cap and leaves oddExp as is.
		rank++;
		if (rank < Constants.MAX_RANK) {
			exp = 0;
			exp += oddExp;
			oddExp = 0;
		}
		// Runs after the rank change, so the gauge uses the new rank's maximum and can chain
		// another RankUp if carried experience still fills it.
		CalcGaugeWidth();
		PlayerPrefs.SetInt(Constants.SAVE_GHOST_RANK, rank);
		PlayerPrefs.SetInt(Constants.SAVE_GHOST_EXP, exp);
		charaSprite.atlas = Constants.GHOST_ATLAS[rank-1];
		charaSprite.spriteName = Constants.GHOST_SPRITE_NAME[rank-1][Constants.SPRITE_ARRAY_NO_WORK01];
		float sc = Constants.GHOST_SPRITE_SCALE[rank-1];
		transform.localScale = new Vector3(sc, sc, 1f);
		charaSprite.MakePixelPerfect();

		// Both ends are black, so the new sprite stays black for RANK_UP_START_CHANGE_SPRITE
		// seconds before its callback starts FadeoutRankUpSprite.
		TweenColor tc = charaSprite.gameObject.AddComponent<TweenColor>();
		tc.duration = Constants.RANK_UP_START_CHANGE_SPRITE;
		tc.from = Color.black;
		tc.to = Color.black;
		tc.eventReceiver = gameObject;
		tc.callWhenFinished = "FadeoutRankUpSprite";

		TweenAlpha ta = charaSprite.gameObject.AddComponent<TweenAlpha>();
		ta.duration = 3;
		ta.from = 0.01f;
		ta.to = 1f;

		// The previous rank's sprite, indexed rank-2, is shown in its own panel and darkened from
		// white to black over 3 seconds.
		prevGhostPanel.gameObject.SetActive(true);
		prevGhost.atlas = Constants.GHOST_ATLAS[rank-2];
		prevGhost.spriteName = Constants.GHOST_SPRITE_NAME[rank-2][Constants.SPRITE_ARRAY_NO_WORK01];
		float sc2 = Constants.GHOST_SPRITE_SCALE[rank-2];
		prevGhostPanel.gameObject.transform.localScale = new Vector3(sc2, sc2, 1f);
		prevGhost.MakePixelPerfect();

		prevGhost.color = Color.white;
		TweenColor tc2 = prevGhost.gameObject.AddComponent<TweenColor>();
		tc2.duration = 3;
		tc2.from = Color.white;
		tc2.to = Color.black;

	}

	private void FadeoutRankUpSprite () {
		// Lightens the new sprite from black to white while the previous sprite fades out, then
		// calls rankupBackDisable.
		TweenColor tc = charaSprite.gameObject.AddComponent<TweenColor>();
		tc.duration = 3;
		tc.from = Color.black;
		tc.to = Color.white;
		tc.eventReceiver = gameObject;
		tc.callWhenFinished = "rankupBackDisable";

		TweenAlpha ta = prevGhost.gameObject.AddComponent<TweenAlpha>();
		ta.duration = Constants.RANK_UP_FADEOUT_PREV_SPRITE;
		ta.from = 1f;
		ta.to = 0.01f;
	}

	private void rankupBackDisable () {
		TweenAlpha ta = rankupBackPanel.gameObject.AddComponent<TweenAlpha>();
		ta.duration = Constants.RANK_UP_RANKUP_BACK_DISABLE;
		ta.from = 1f;
		ta.to = 0.01f;
		ta.eventReceiver = gameObject;
		ta.callWhenFinished = "EndRankup";

		// Snaps to the centre with the depth calcZ gives for y 0, replacing the -40 used during
		// the move.
		transform.localPosition = new Vector3(0, 0, calcZ(0));
	}

	private void EndRankup () {
		// Hides both rank-up panels and restarts the wander loop, ending the chain begun in
		// RankUp.
		rankupBackPanel.gameObject.SetActive(false);
		prevGhostPanel.gameObject.SetActive(false);
		ChangeMoveState();
	}

	/// <summary>
	/// Removes every TweenAlpha and TweenColor on the given object.
	/// </summary>
	private void OtherComponentDelete (GameObject obj) {
		if (obj.GetComponent<TweenAlpha>()) {
			TweenAlpha[] tas = obj.GetComponents<TweenAlpha>();
			foreach (TweenAlpha ta in tas) {
				Destroy(ta);
			}
		}
		if (obj.GetComponent<TweenColor>()) {
			TweenColor[] tcs = obj.GetComponents<TweenColor>();
			foreach (TweenColor tc in tcs) {
				Destroy(tc);
			}
		}
	}

}
