using System;
using UnityEngine;

public static class Platform
{
    /// <summary>
    /// Whether the runtime reports vector hardware.
    /// </summary>
    public static bool IsSimdSupported
    {
        get { return System.Numerics.Vector.IsHardwareAccelerated; }
    }

    /// <summary>
    /// Only Android and iOS have a full-screen movie player.
    /// </summary>
    public static bool IsMoviePlayerAvailable
    {
        get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
    }

    /// <summary>
    /// Shows a native two-button dialog and returns true; _onClosed is later called with true for
    /// OK and false for Cancel. Returns false where no dialog can be shown.
    /// </summary>
    public static bool ShowDialog(string _title, string _message, string _cancel, string _ok, Action<bool> _onClosed)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }

        AndroidJavaObject activity;
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }

        if (activity == null)
        {
            return false;
        }

        DialogListener listener = new DialogListener(_onClosed);
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject builder = new AndroidJavaObject("android.app.AlertDialog$Builder", activity);
            builder.Call<AndroidJavaObject>("setTitle", _title);
            builder.Call<AndroidJavaObject>("setMessage", _message);
            builder.Call<AndroidJavaObject>("setNegativeButton", _cancel, listener);
            builder.Call<AndroidJavaObject>("setPositiveButton", _ok, listener);
            builder.Call<AndroidJavaObject>("show");
        }));

        return true;
    }

    /// <summary>
    /// Android's DialogInterface.OnClickListener for both buttons.
    /// </summary>
    private class DialogListener : AndroidJavaProxy
    {
        public DialogListener(Action<bool> _onClosed) : base("android.content.DialogInterface$OnClickListener")
        {
            m_onClosed = _onClosed;
        }

        private void onClick(AndroidJavaObject _dialog, int _which)
        {
            m_onClosed(_which == c_buttonPositive);
        }

        private Action<bool> m_onClosed;

        // DialogInterface.BUTTON_POSITIVE
        private const int c_buttonPositive = -1;
    }
}
