/*
 * Activates an Android Java plugin at launch and runs the splash screen: shown on the first
 * Update, faded after five seconds or sooner on a tap, then hidden and this component removed.
 */
using UnityEngine;

/// <summary>
/// 起動時の処理・起動広告の表示処理
/// </summary>
public class StartApp : MonoBehaviour {

	/// <summary>
	/// スプラッシュ表示処理を始めたらtrueにする
	/// </summary>
	public static bool showSplashFlg = false;

	// Use this for initialization
	void Start () {

		var GF_Unity = new AndroidJavaClass ("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");	//Unity上での呼び出し方
		var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		
		GF_Unity.CallStatic ("activateGF", activity, true, true, true);
	}

	// Update is called once per frame
	void Update () {
		// スプラッシュ画像の表示処理・スプラッシュ好きから何秒後にフェードアウトの処理を始める
		if (!showSplashFlg) {
			// The flag is static, so the splash sequence starts only once while it stays true.
			showSplashFlg = true;
			GameObject.Find("Splash").SetActive(true);
			Invoke("FadeOutSplash", 5.0f);
		}
	}

	private void FadeOutSplash () {
		TweenAlpha ta = gameObject.AddComponent<TweenAlpha>();
		ta.to = 0.01f;
		// Uses the tween's default duration to time EndSplash to the end of the fade.
		Invoke("EndSplash", ta.duration);
	}

	private void EndSplash () {
		GameObject.Find("Splash").SetActive(false);
		Destroy(this);
	}

	/// <summary>
	/// 画面がタッチされたらスプラッシュのフェードアウトを早める
	/// </summary>
	private void OnClick () {
		// Acts only while the five-second wait is pending, so a tap after the fade has started
		// does nothing.
		if (IsInvoking("FadeOutSplash")) {
			CancelInvoke("FadeOutSplash");
			TweenAlpha ta = gameObject.AddComponent<TweenAlpha>();
			ta.duration = 0.5f;
			ta.to = 0.01f;
			Invoke("EndSplash", ta.duration);
		}
	}
}
