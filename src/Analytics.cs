/*
 * Forwards game analytics events and state changes to the Flurry Android agent through Unity's
 * Java bridge. Init creates a persistent host object so that focus changes reach
 * OnApplicationFocus, then looks up the agent class, sets the version name and opens a session.
 * Until Init has run, s_flurryAgent is null and every Flurry wrapper does nothing. LogState
 * remembers the last state name and arguments. Regaining focus opens a new session and logs that
 * state again. Losing focus logs a Suspended event and ends the session.
 */
using System.Collections.Generic;
using UnityEngine; 

/// <summary>
/// Handles Analytics events
/// </summary>
public class Analytics : MonoBehaviour
{
    #region FlurryAPI
    public static void Init()
    {
        // Only one host object is ever created, but repeat calls still reload the agent class and
        // restart the session.
        if (s_instance == null)
        {
            GameObject gameObject = new GameObject("Analytics");
            s_instance = gameObject.AddComponent<Analytics>();
        }

        s_flurryAgent = new AndroidJavaClass("com.flurry.android.FlurryAgent");
        FlurrySetVersionName(AppSettings.VersionTrimmed);
        FlurryStartSession(c_apiKey);
    }
    #endregion

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // FlurryStartSession ends any session still marked open before starting, so a focus
            // gain without a prior loss does not stack sessions.
            FlurryStartSession(c_apiKey);

            // Need to re-log our current state
            if (s_currentState != null)
            {
                // The stored dictionary reference is reused, so any change the caller made to it
                // after LogState shows up in this re-log.
                LogState(s_currentState, s_currentStateArgs);
            }
        }
        else
        {
            // Suspended
            LogEvent("Suspended");
            // Ending the session clears s_context, which tells the next FlurryStartSession that
            // there is nothing to end.
            FlurryEndSession(c_apiKey);
        }
    }

    public static void LogState(string name)
    {
        s_currentState = name;
        // Clearing the args stops a later focus regain from re-logging the previous state's
        // arguments with this state.
        s_currentStateArgs = null;

        FlurryLogEvent(name, false);
    }

    public static void LogState(string name, Dictionary<string, string> args)
    {
        s_currentState = name;
        s_currentStateArgs = args;

        FlurryLogEvent(name, false, args);
    }

    public static void LogEvent(string _name)
    {
        FlurryLogEvent(_name, false);
    }

    public static void LogEvent(string _name, string _key, string _value)
    {
        FlurryLogEvent1Arg(_name, false, _key, _value);
    }

    public static void LogEvent(string _name, string _key0, string _value0, string _key1, string _value1)
    {
        FlurryLogEvent2Arg(_name, false, _key0, _value0, _key1, _value1);
    }

    public static void LogEvent(string name, Dictionary<string, string> args)
    {
        FlurryLogEvent(name, false, args);
    }

    #region Logging
    /// <summary>
    /// Calls, including their arguments, are removed at compile time unless ANALYTICS_LOGGING_UNITY
    /// is defined, so s_eventNum only advances in such builds.
    /// </summary>
    [System.Diagnostics.Conditional("ANALYTICS_LOGGING_UNITY")]
    private static void Log(params string[] _strings)
    {
        // Example: after two earlier Log calls, Log("a", "b") prints "ID 2: a; b; ".
        string output = string.Format("ID {0}: ", s_eventNum++);

        foreach (string str in _strings)
        {
            output += str + "; ";
        }

        Debug.Log(output);
    }

    [System.Diagnostics.Conditional("ANALYTICS_LOGGING_UNITY")]
    private static void Log(string type, string name, Dictionary<string, string> args)
    {
        string output = string.Format("ID {0}: ", s_eventNum++);
        output += type + "; " + name + "; ";

        if (args != null)
        {
            foreach (var pair in args)
            {
                output += pair.Key + "=" + pair.Value + "; ";
            }
        }

        Debug.Log(output);
    }
    #endregion

    private static void FlurrySetVersionName(string versionName)
    {
        if (s_flurryAgent != null)
        {
            s_flurryAgent.CallStatic("setVersionName", versionName);
        }
    }

    private static void FlurryStartSession(string apiKey)
    {
        // A non-null s_context marks an open session.
        if (s_context != null)
        {
            // End any previous sessions
            FlurryEndSession(apiKey);
        }

        if (s_flurryAgent != null)
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // The activity is fetched again on every start and kept as the context for the
                // matching end call.
                s_context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }

            s_flurryAgent.CallStatic("onStartSession", s_context, apiKey);
        }
    }

    private static void FlurryEndSession(string apiKey)
    {
        if (s_flurryAgent != null && s_context != null)
        {
            s_flurryAgent.CallStatic("onEndSession", s_context);
        }

        // This runs even when no agent exists, so the next start never tries to end a stale
        // session.
        s_context = null;
    }

    private static void FlurryLogEvent(string name, bool timed)
    {
        // Event
        if (s_flurryAgent != null)
        {
            s_flurryAgent.CallStatic("logEvent", name, timed);
        }
    }

    private static void FlurryLogEvent1Arg(string name, bool timed, string key0, string val0)
    {
        // Event
        if (s_flurryAgent != null)
        {
            // The Java HashMap is built only for this call and is released by the using block once
            // logEvent returns.
            using (AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap"))
            {
                map.Call<string>("put", key0, val0);
                s_flurryAgent.CallStatic("logEvent", name, map, timed);
            }
        }
    }

    private static void FlurryLogEvent2Arg(string name, bool timed, string key0, string val0, string key1, string val1)
    {
        // Event
        if (s_flurryAgent != null)
        {
            using (AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap"))
            {
                map.Call<string>("put", key0, val0);
                map.Call<string>("put", key1, val1);
                s_flurryAgent.CallStatic("logEvent", name, map, timed);
            }
        }
    }

    private static void FlurryLogEvent(string name, bool timed, Dictionary<string, string> args)
    {
        // Event
        if (s_flurryAgent != null)
        {
            // A null dictionary falls back to the parameterless logEvent instead of sending an
            // empty map.
            if (args != null)
            {
                using (AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap"))
                {
                    foreach (var pair in args)
                    {
                        map.Call<string>("put", pair.Key, pair.Value);
                    }

                    s_flurryAgent.CallStatic("logEvent", name, map, timed);
                }
            }
            else
            {
                s_flurryAgent.CallStatic("logEvent", name, timed);
            }
        }
    }

    private static AndroidJavaClass s_flurryAgent;
    /// <summary>
    /// This is the activity of the currently open session, or null when no session is open.
    /// </summary>
    private static AndroidJavaObject s_context;
    private static Analytics s_instance = null;
    /// <summary>
    /// This is the last state passed to LogState, which is logged again when focus returns.
    /// </summary>
    private static string s_currentState = null;
    private static Dictionary<string, string> s_currentStateArgs = null;

    /// <summary>
    /// This counter numbers the debug log lines and only increases.
    /// </summary>
    private static int s_eventNum = 0;

    #region HiddenStrings
    private static readonly string c_apiKey =
      "YOUR_FLURRY_API_KEY";
    #endregion
}
