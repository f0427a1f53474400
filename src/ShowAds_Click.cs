using UnityEngine;

public class ShowAds_Click : MonoBehaviour {

	public string mediaId = "YOUR_MEDIA_ID";
	public string mediaId_android = "YOUR_ANDROID_MEDIA_ID";
	public string mediaId_iOS = "YOUR_IOS_MEDIA_ID";
	public int spotId = 1;
	public int spotId_android = 1;
	public int spotId_iOS = 1;
	public float rotationTime = 30;

	// Use this for initialization
	void Start () {

#if UNITY_ANDROID && !UNITY_EDITOR
		AdBannerObserver.Initialize(mediaId_android, spotId_android, rotationTime);

#elif (UNITY_IPHONE || UNITY_IOS) && !UNITY_EDITOR
		AdBannerObserver.Initialize(mediaId_iOS,spotId_iOS,rotationTime);

#endif
}
}
