/*
 * Reads device facts and system settings on Android through Unity's JNI and Java bridge helpers.
 * ApiLevel reads Build.VERSION.SDK_INT once and caches it. GetSettingsInt and PutSettingsInt share
 * the same lookup: the settings class named by subSystem plus the current activity's content
 * resolver. In that lookup, key names a static string field on the class that holds the real
 * setting name. After each Java call the pending JNI exception is checked and cleared, so a
 * failure becomes a false result instead of staying pending.
 */
using System;
using UnityEngine;

class AndroidUtils
{
    public static int ApiLevel
    {
        get
        {
            // Zero means the level has not been read yet. After the first read the value is
            // cached, so later calls skip JNI.
            if (s_apiLevel == 0)
            {
                IntPtr osClass = AndroidJNI.FindClass("android/os/Build$VERSION");
                IntPtr sdkField = AndroidJNI.GetStaticFieldID(osClass, "SDK_INT", "I");
                s_apiLevel = AndroidJNI.GetStaticIntField(osClass, sdkField);

                // If the lookup threw, the exception is cleared and 8 is used and cached in place
                // of the device value.
                if (AndroidJNI.ExceptionOccurred() != System.IntPtr.Zero)
                {
                    AndroidJNI.ExceptionClear();
                    s_apiLevel = 8;
                }
            }

            return s_apiLevel;
        }
    }

    public static bool IsAlwaysFinishActivitiesEnabled
    {
        get
        {
            int alwaysFinishPref;
            // A failed read counts as disabled, as does a stored 0. Any nonzero value counts as
            // enabled.
            if (GetSettingsInt("System", "ALWAYS_FINISH_ACTIVITIES", out alwaysFinishPref) && alwaysFinishPref != 0)
            {
                Debug.Log("Found Settings.System.ALWAYS_FINISH_ACTIVITIES is enabled");
                return true;
            }

            return false;
        }
    }

    // Different API levels treate FALSE aka 0 differently. Sometimes it returns an exception, other times it returns an exception
    //   on OUYA even though the value is in fact 0 (FALSE)
    public static bool GetSettingsInt(string subSystem, string key, out int val, int defaultVal = 0)
    {
        AndroidJavaClass settingsClass = GetSettingsClass(subSystem);
        AndroidJavaObject cr = GetContentResolver();
        if (settingsClass != null && cr != null)
        {
            // Example: subSystem "System" with key "ALWAYS_FINISH_ACTIVITIES" calls
            // Settings.System.getInt(resolver, Settings.System.ALWAYS_FINISH_ACTIVITIES,
            // defaultVal).
            val = settingsClass.CallStatic<int>("getInt", cr, settingsClass.GetStatic<string>(key), defaultVal);

            // On success, val holds the stored value, or defaultVal when the setting is absent.
            if (AndroidJNI.ExceptionOccurred() == System.IntPtr.Zero)
                return true;

            AndroidJNI.ExceptionClear();
        }

        // This is reached when the class or resolver is missing or the call threw, and val then
        // falls back to defaultVal.
        val = defaultVal;
        return false;
    }

    public static bool PutSettingsInt(string subSystem, string key, int val)
    {
        AndroidJavaClass settingsClass = GetSettingsClass(subSystem);
        AndroidJavaObject cr = GetContentResolver();
        if (settingsClass != null && cr != null)
        {
            // When no exception is pending, putInt's own result is returned. A write that threw
            // returns false.
            bool result = settingsClass.CallStatic<bool>("putInt", cr, settingsClass.GetStatic<string>(key), val);

            if (AndroidJNI.ExceptionOccurred() == System.IntPtr.Zero)
                return result;

            AndroidJNI.ExceptionClear();
        }

        return false;
    }

    public static bool IsGooglePlayServicesAvailable
    {
        get
        {
            AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (unityPlayerClass == null)
            {
                Debug.Log("Unable to get 'com.unity3d.player.UnityPlayer'");
                return false;
            }

            AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity == null)
            {
                Debug.Log("Unable to get 'currentActivity'");
                return false;
            }

            AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
            if (context == null)
            {
                Debug.Log("Unable to get application context");
                return false;
            }

            AndroidJavaClass gpsUtilsClass = new AndroidJavaClass("com.google.android.gms.common.GooglePlayServicesUtil");
            if (gpsUtilsClass == null)
            {
                Debug.Log("Unable to get GooglePlayServicesUtil");
                return false;
            }

            // Only a status of 0 counts as available, and any other code gives false.
            int result = gpsUtilsClass.CallStatic<int>("isGooglePlayServicesAvailable", context);
            Debug.Log("isGooglePlayServicesAvailable returned " + result);
            return result == 0; // com.google.android.gms.common.ConnectionResult.SUCCESS;
        }
    }

    private static AndroidJavaClass GetSettingsClass(string subSystem)
    {
        // Example: "Secure" gives android.provider.Settings$Secure, the nested class name as Java
        // spells it.
        string className = "android.provider.Settings$" + subSystem;
        AndroidJavaClass settingsClass = new AndroidJavaClass(className);
        if (settingsClass == null)
        {
            Debug.Log("Unable to get '" + className + "'");
        }

        return settingsClass;
    }

    private static AndroidJavaObject GetContentResolver()
    {
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (unityPlayerClass == null)
        {
            Debug.Log("Unable to get 'com.unity3d.player.UnityPlayer'");
            return null;
        }

        AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        if (activity == null)
        {
            Debug.Log("Unable to get 'currentActivity'");
            return null;
        }

        // ContentResolver cr = activity.getContentResolver();
        AndroidJavaObject contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");
        if (contentResolver == null)
        {
            Debug.Log("Unable to get content resolver");
            return null;
        }

        return contentResolver;
    }


    /// <summary>
    /// Zero marks the cache as empty and is replaced on the first ApiLevel read.
    /// </summary>
    private static int s_apiLevel = 0;
}
