/*
 * Keeps Unity's screen orientation in line with the Android auto-rotate setting. Init creates one
 * persistent host object. Its Start, and each resume from pause, call SetupAutoRotation, which
 * reads Settings.System.ACCELEROMETER_ROTATION through the current activity's content resolver.
 * When auto-rotate is off, the current orientation is pinned, with AutoRotation mapped to
 * LandscapeLeft. When it is on, the screen is set to AutoRotation.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour
{
    public static void Init()
    {
        // Only one host is created. OnDestroy clears s_instance so that Init can build a new one.
        if (s_instance == null)
        {
            GameObject gameObject = new GameObject("AutoRotation");
            s_instance = gameObject.AddComponent<AutoRotation>();
        }
    }

    #region Unity
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    void Start() 
    {
        SetupAutoRotation();
    }

    void OnApplicationPause(bool _pause)
    {
        // This runs only on resume, so a setting changed while the app was paused takes effect
        // when it returns.
        if (!_pause) 
        {
            SetupAutoRotation();
        }
    }
    #endregion

    private void SetupAutoRotation() 
    {
        using (AndroidJavaClass settingsSystem = new AndroidJavaClass("android.provider.Settings$System")) 
        using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
        {
            // Any missing Java object is logged with this component as context, and the
            // orientation is left unchanged.
            if (settingsSystem == null)
            {
                Debug.Log("Unable to get 'android.provider.Settings$System'", this);
                return;
            }

            if (unityPlayerClass == null)
            {
                Debug.Log("Unable to get 'com.unity3d.player.UnityPlayer'", this);
                return;
            }

            AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity == null)
            {
                Debug.Log("Unable to get 'currentActivity'", this);
                return;
            }

            // ContentResolver cr = activity.getContentResolver();
            AndroidJavaObject contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");
            if (contentResolver == null)
            {
                Debug.Log("Unable to get content resolver", this);
                return;
            }

            // int val = Settings.System.getInt(activity.getContentResolver(), android.provider.Settings.System.ACCELEROMETER_ROTATION);
            string accelerometerRotation = settingsSystem.GetStatic<string>("ACCELEROMETER_ROTATION");
            int autoRotate = settingsSystem.CallStatic<int>("getInt", contentResolver, accelerometerRotation);

            // A value of 0 means auto-rotate is off, and any other value is treated as on.
            if (autoRotate == 0)
            {
                // Auto-Rotate disabled, so make use of system level setting for orientation
                ScreenOrientation orientation = Screen.orientation;
                if (orientation == ScreenOrientation.AutoRotation)
                {
                    // A setting of of AutoRotation will conflict with this being locked, we just want to go back to
                    // the base landscape as this is how we handle simulated rotation
                    orientation = ScreenOrientation.LandscapeLeft;
                }
                // Assigning the orientation the screen already has pins it, so the device stops
                // following the sensor.
                Screen.orientation = orientation;
            }
            else
            {
                // Auto-Rotate enabled, so we're going to fake this
                Screen.orientation = ScreenOrientation.AutoRotation;
            }
        }
    }

    private static AutoRotation s_instance;
}
