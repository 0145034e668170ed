// Stand-in for the Android phone that the game runs on, which is not rebuilt here. Each class stands
// in for the Java class it is registered under in Device.s_classes, with only the Java members the
// game calls through the engine's Java bridge. The phone's state is kept in their statics, in memory,
// for the host to set and read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    public static class Device
    {
        /// <summary>
        /// The Java classes on the device, by Java name.
        /// </summary>
        public static Dictionary<string, Type> s_classes = new Dictionary<string, Type>
        {
            { "android.os.Build$VERSION", typeof(BuildVersion) },
            { "android.provider.Settings$System", typeof(SettingsSystem) },
            { "android.view.View", typeof(View) },
            { "android.app.AlertDialog$Builder", typeof(AlertDialogBuilder) },
            { "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
            { "com.google.android.gms.common.GooglePlayServicesUtil", typeof(GooglePlayServicesUtil) },
            { "com.flurry.android.FlurryAgent", typeof(FlurryAgent) },
            { "java.util.HashMap", typeof(HashMap) },
        };
    }

    public static class BuildVersion
    {
        public static int SDK_INT = 19;
    }

    public sealed class ContentResolver
    {
    }

    /// <summary>
    /// The device's settings table: auto-rotate on and always-finish-activities off to begin with.
    /// </summary>
    public static class SettingsSystem
    {
        public const string ACCELEROMETER_ROTATION = "accelerometer_rotation";
        public const string ALWAYS_FINISH_ACTIVITIES = "always_finish_activities";

        public static Dictionary<string, int> s_table = new Dictionary<string, int>
        {
            { ACCELEROMETER_ROTATION, 1 },
            { ALWAYS_FINISH_ACTIVITIES, 0 },
        };

        public static int getInt(ContentResolver _resolver, string _name)
        {
            int value;
            if (_name == null || !s_table.TryGetValue(_name, out value))
            {
                throw new AndroidJavaException("android.provider.Settings$SettingNotFoundException: " + _name);
            }

            return value;
        }

        public static int getInt(ContentResolver _resolver, string _name, int _default)
        {
            int value;
            return _name != null && s_table.TryGetValue(_name, out value) ? value : _default;
        }

        public static bool putInt(ContentResolver _resolver, string _name, int _value)
        {
            if (_name == null)
            {
                throw new AndroidJavaException("java.lang.NullPointerException");
            }

            s_table[_name] = _value;
            return true;
        }
    }

    public static class UnityPlayer
    {
        public static Activity currentActivity = new Activity();
    }

    /// <summary>
    /// The game's activity; the UI thread runs what it is given at once.
    /// </summary>
    public sealed class Activity
    {
        public static bool s_inBackground;
        public static bool s_finished;

        public ContentResolver getContentResolver()
        {
            return new ContentResolver();
        }

        public Activity getApplicationContext()
        {
            return this;
        }

        public bool moveTaskToBack(bool _nonRoot)
        {
            s_inBackground = true;
            return true;
        }

        public void finish()
        {
            s_finished = true;
        }

        public void runOnUiThread(AndroidJavaRunnable _action)
        {
            _action();
        }

        public Window getWindow()
        {
            return new Window();
        }
    }

    public sealed class Window
    {
        public View getDecorView()
        {
            return new View();
        }
    }

    /// <summary>
    /// The decor view, whose system bar flags are the device's.
    /// </summary>
    public sealed class View
    {
        public const int SYSTEM_UI_FLAG_VISIBLE = 0;
        public const int SYSTEM_UI_FLAG_LOW_PROFILE = 1;

        public static int s_systemUiVisibility = SYSTEM_UI_FLAG_VISIBLE;

        public void setSystemUiVisibility(int _visibility)
        {
            s_systemUiVisibility = _visibility;
        }
    }

    /// <summary>
    /// A native two-button dialog. Once shown it stays up until the host presses one of its
    /// buttons, which calls back the button's listener as Android does.
    /// </summary>
    public sealed class AlertDialogBuilder
    {
        public const int BUTTON_POSITIVE = -1;
        public const int BUTTON_NEGATIVE = -2;

        public static AlertDialogBuilder s_shown;

        public string m_title;
        public string m_message;
        public string m_positiveText;
        public string m_negativeText;

        public AlertDialogBuilder(Activity _context)
        {
        }

        public AlertDialogBuilder setTitle(string _title)
        {
            m_title = _title;
            return this;
        }

        public AlertDialogBuilder setMessage(string _message)
        {
            m_message = _message;
            return this;
        }

        public AlertDialogBuilder setPositiveButton(string _text, AndroidJavaProxy _listener)
        {
            m_positiveText = _text;
            m_positiveListener = _listener;
            return this;
        }

        public AlertDialogBuilder setNegativeButton(string _text, AndroidJavaProxy _listener)
        {
            m_negativeText = _text;
            m_negativeListener = _listener;
            return this;
        }

        public AlertDialogBuilder show()
        {
            Debug.Log("Dialog: " + m_title + ": " + m_message + " [" + m_negativeText + "] [" + m_positiveText + "]");
            s_shown = this;
            return this;
        }

        public void Press(bool _positive)
        {
            s_shown = null;
            AndroidJavaProxy listener = _positive ? m_positiveListener : m_negativeListener;
            listener.Invoke("onClick", new object[] { new AndroidJavaObject(typeof(AlertDialogBuilder), this), _positive ? BUTTON_POSITIVE : BUTTON_NEGATIVE });
        }

        private AndroidJavaProxy m_positiveListener;
        private AndroidJavaProxy m_negativeListener;
    }

    public static class GooglePlayServicesUtil
    {
        /// <summary>
        /// The device's Play Services status: 0 is available.
        /// </summary>
        public static int s_status = 0;

        public static int isGooglePlayServicesAvailable(Activity _context)
        {
            return s_status;
        }
    }

    public sealed class HashMap
    {
        public Dictionary<object, object> m_entries = new Dictionary<object, object>();

        public object put(object _key, object _value)
        {
            object previous;
            m_entries.TryGetValue(_key, out previous);
            m_entries[_key] = _value;
            return previous;
        }
    }
}
