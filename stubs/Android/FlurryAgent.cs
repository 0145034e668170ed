// Stand-in for the analytics service's Android library (com.flurry.android.FlurryAgent), which is not
// rebuilt here: nothing is sent. It keeps the sessions and the events logged in each, and prints each
// call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android
{
    public sealed class FlurrySession
    {
        public bool m_open = true;
        public List<string> m_events = new List<string>();
    }

    public static class FlurryAgent
    {
        public static string s_versionName;
        public static List<FlurrySession> s_sessions = new List<FlurrySession>();

        public static void setVersionName(string _versionName)
        {
            s_versionName = _versionName;
            Print("setVersionName " + _versionName);
        }

        public static void onStartSession(Activity _context, string _apiKey)
        {
            s_sessions.Add(new FlurrySession());
            Print("onStartSession: session " + s_sessions.Count);
        }

        public static void onEndSession(Activity _context)
        {
            s_sessions.ForEach(s => s.m_open = false);
            Print("onEndSession");
        }

        public static void logEvent(string _eventId, bool _timed)
        {
            Record(_eventId);
        }

        /// <summary>
        /// An event with parameters is kept as "name {key=value, ...}".
        /// </summary>
        public static void logEvent(string _eventId, HashMap _parameters, bool _timed)
        {
            Record(_eventId + " {" + string.Join(", ", _parameters.m_entries.Select(p => p.Key + "=" + p.Value)) + "}");
        }

        /// <summary>
        /// An event outside a session is dropped.
        /// </summary>
        private static void Record(string _event)
        {
            FlurrySession open = s_sessions.LastOrDefault(s => s.m_open);
            if (open != null)
            {
                open.m_events.Add(_event);
            }

            Print("logEvent " + _event + (open == null ? " (no session: dropped)" : ""));
        }

        private static void Print(string _line)
        {
            Console.WriteLine("[Flurry] " + _line);
        }
    }
}
