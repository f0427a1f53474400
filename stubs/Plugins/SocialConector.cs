// Stand-in for the SocialConector plug-in, the phone's share sheet: records and prints the post.
using UnityEngine;

public class SocialConector
{
    public enum ServiceType { Twitter }

    public static void PostMessage(ServiceType type, string message, string url) => Engine.Log("SocialConector " + type + ": " + message + " " + url);
}
