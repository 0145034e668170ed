using UnityEngine;

public static class UIUtils
{
    /// <summary>
    /// Dims the Android system bar, or restores it. The view is changed on the UI thread.
    /// </summary>
    public static void SetLowProfileMode(bool _lowProfile)
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaClass view = new AndroidJavaClass("android.view.View"))
        {
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            int visibility = view.GetStatic<int>(_lowProfile ? "SYSTEM_UI_FLAG_LOW_PROFILE" : "SYSTEM_UI_FLAG_VISIBLE");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject decorView = activity.Call<AndroidJavaObject>("getWindow").Call<AndroidJavaObject>("getDecorView");
                decorView.Call("setSystemUiVisibility", visibility);
            }));
        }
    }
}
