/*
 * loadGF opens a screen from an Android Java plugin by creating its controller object and calling
 * show with the current Unity activity.
 */
using UnityEngine;

public class ShowAds_Osusume : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

    void loadGF()
	{
		print("start_loadGF");
		
		var gameFeatTitleScreen = new AndroidJavaObject ("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		var player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		var activity = player.GetStatic<AndroidJavaObject> ("currentActivity");
		gameFeatTitleScreen.Call ("show", activity);
		
		print("end_loadGF");
	}
}
