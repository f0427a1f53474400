// Stand-in for the ad banner SDK: records and prints the banner's initialisation.
using UnityEngine;

public class AdBannerObserver
{
    public static void Initialize(string mediaId, int spotId, float rotationTime) => Engine.Log("AdBannerObserver.Initialize " + mediaId + " " + spotId + " " + rotationTime);
}
