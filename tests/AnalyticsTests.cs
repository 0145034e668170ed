/*
 * Checks analytics through the FlurryAgent sessions it records. An event logged before Init is
 * kept out of every session. Each return to the foreground opens a new session. Losing focus
 * closes the current one with a Suspended event. The new session starts with the state last set by
 * LogState replayed, while plain and mapped events are not carried over.
 */
using System.Collections.Generic;
using Android;
using Xunit;

public class AnalyticsTests : EngineTest
{
    [Fact]
    public void EachForegroundPeriodIsASessionAndTheStateIsReplayed()
    {
        // Logged before Init, so the expected first session lacks it.
        Analytics.LogEvent("BeforeInit");
        Analytics.Init();
        Analytics.LogState("Race", new Dictionary<string, string> { { "track", "Track_1" } });
        Analytics.LogEvent("Plain");
        Analytics.LogEvent("One", "a", "1");
        Analytics.LogEvent("Two", "a", "1", "b", "2");
        // One loss of focus and one regain give two sessions: the first is closed and ends in
        // "Suspended", the second holds only the replayed state.
        UnityEngine.Engine.Focus(false);
        UnityEngine.Engine.Focus(true);

        Assert.Equal("1.0", FlurryAgent.s_versionName);
        Assert.Equal(2, FlurryAgent.s_sessions.Count);
        Assert.False(FlurryAgent.s_sessions[0].m_open);
        Assert.Equal(new[] { "Race {track=Track_1}", "Plain", "One {a=1}", "Two {a=1, b=2}", "Suspended" }, FlurryAgent.s_sessions[0].m_events);
        Assert.Equal(new[] { "Race {track=Track_1}" }, FlurryAgent.s_sessions[1].m_events);
    }

    [Fact]
    public void EventsAreNotRememberedForReplay()
    {
        Analytics.Init();
        Analytics.LogState("Menu");
        Analytics.LogEvent("Map", new Dictionary<string, string> { { "k", "v" } });
        UnityEngine.Engine.Focus(false);
        UnityEngine.Engine.Focus(true);

        // Events() flattens every session in order, so the trailing "Menu" is the replay in the
        // second session.
        Assert.Equal(new[] { "Menu", "Map {k=v}", "Suspended", "Menu" }, Events());
    }
}
