// Stand-in for the native plug-ins: the video-ad plug-in's NativePluginEventHandler (no video ad runs here) and the Android bridge's BabyAnd toast.
public class NativePluginEventHandler
{
    public static bool isCloseVideoAd = true;
}

public class BabyAnd
{
    public static void ShowToast(string text)
    {
        UnityEngine.Debug.Log("Toast: " + text);
    }
}
