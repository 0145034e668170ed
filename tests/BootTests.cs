/*
 * Checks the boot and start-up components frame by frame. The boot scene logs, hides the system
 * bar, sends one Boot analytics event and instantiates the common prefabs on its first frame. It
 * instantiates the Google Play prefabs on its second frame, shows the rate prompt on its third,
 * and loads the title screen only after its delay. Other tests cover the movie player's pacing and
 * the title load that follows it, the garbage collector's heap padding and periodic collections,
 * Kamcord being turned off, and the obsolete LapWaypoint warning.
 */
using System;
using System.Linq;
using Android;
using UnityEngine;
using Xunit;

public class BootTests : EngineTest
{
    [Fact]
    public void BootSetsUpInOrderThenLoadsTheScene()
    {
        // An unlock makes the rate prompt due, and the third frame shows it.
        GlobalSave.UnlockPickupsStrategyGuide();
        GameObject common = Engine.Prefab("Common");
        common.AddComponent<GarbageCollector>();
        GameObject googlePlay = Engine.Prefab("GooglePlay");
        googlePlay.AddComponent<InAppPurchaseManager_GooglePlay>().m_products = new ProductInfo[0];
        googlePlay.AddComponent<IAPHandler>();
        // Build sets the delay and prefab lists before the boot scene wakes, as loading a scene
        // would.
        Build<BootScene>(b =>
        {
            b.m_delay = 1.0f;
            b.m_commonPrefabs = new GameObject[] { common };
            b.m_googlePlayPrefabs = new GameObject[] { googlePlay };
        });

        // First frame only: the Google Play prefabs are expected to be missing until the next
        // frame.
        Engine.Frame();
        Assert.Equal(new[] { "[Log] Reached boot scene", "[Log] AA disabled is: False" }, Engine.s_log);
        Assert.Equal(View.SYSTEM_UI_FLAG_LOW_PROFILE, View.s_systemUiVisibility);
        string boot = Assert.Single(Assert.Single(FlurryAgent.s_sessions).m_events);
        // Device model and operating system are read back from SystemInfo, so only the rest of the
        // text is fixed by the test.
        Assert.Equal("Boot {device=" + SystemInfo.deviceModel + ", graphicsDevice=Null Device, graphicsVendor=Unknown, "
            + "resolution=1280 x 800 @ 60Hz, screenWidth=1280, screenHeight=800, operatingSystem=" + SystemInfo.operatingSystem
            + ", simdSupported=" + System.Numerics.Vector.IsHardwareAccelerated + ", androidAPI=19}", boot);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GarbageCollector)));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(IAPHandler)));

        Engine.Frame();
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(IAPHandler)));
        Assert.Null(AlertDialogBuilder.s_shown);

        Engine.Frame();
        Assert.Equal("Rate This Game", AlertDialogBuilder.s_shown.m_title);
        // Forty-five more frames still leave no level loaded with a delay of 1.0; the load is
        // expected within ten frames after that.
        Engine.Run(45);
        Assert.Null(Application.loadedLevelName);
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "TitleScreen", 10));
        Assert.Equal("[Log] Loading 'TitleScreen'", Engine.s_log.Last());
    }

    [Fact]
    public void MoviesPlayASecondApartThenTheTitleScreenLoads()
    {
        // A prefab tagged RaceControl with a GameManager, for the movie player to instantiate.
        GameObject raceControl = Engine.Prefab("RaceControl");
        raceControl.tag = "RaceControl";
        raceControl.AddComponent<GameManager>();
        Build<MoviePlayer>(m =>
        {
            m.m_movies = new[] { "Logo1.mp4", "Logo2.mp4" };
            m.m_raceControlPrefab = raceControl;
        });

        Assert.True(Engine.RunUntil(() => Engine.s_log.Count == 1, 10));
        float firstPlayed = Time.time;
        Assert.True(Engine.RunUntil(() => Engine.s_log.Count == 2, 100));
        // The second movie must start between 1.0 and 1.2 seconds after the first, leaving room
        // for whole frames.
        Assert.InRange(Time.time - firstPlayed, 1.0f, 1.2f);
        Assert.Equal(new[] { "[Log] Playing movie Logo1.mp4", "[Log] Playing movie Logo2.mp4" }, Engine.s_log);
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "TitleScreen", 10));
    }

    [Fact]
    public void MoviePlayerUsesTheRaceControlAlreadyThere()
    {
        // A live RaceControl already in the scene; the movie player, built with no movies and no
        // prefab, must still reach the title screen.
        GameObject raceControl = new GameObject("RaceControl");
        raceControl.tag = "RaceControl";
        raceControl.AddComponent<GameManager>();
        Create<MoviePlayer>();

        Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "TitleScreen", 10));
    }

    [Fact]
    public void GarbageCollectorPadsTheHeapThenCollectsEachPeriod()
    {
        long allocated = GC.GetTotalAllocatedBytes();
        GarbageCollector collector = Create<GarbageCollector>();
        // Creating the collector alone must allocate at least 1 MiB.
        Assert.True(GC.GetTotalAllocatedBytes() - allocated >= 1024 * 1024);

        collector.m_frequency = 0.5f;
        int collections = GC.CollectionCount(0);
        Engine.Run(120);
        // With a period of 0.5 the test expects at least four generation-0 collections across 120
        // frames.
        Assert.True(GC.CollectionCount(0) - collections >= 4);
    }

    [Fact]
    public void KamcordIsOffAndItsRecorderDropsTheButton()
    {
        // Set true first so that the test can show KamcordGameSettings.Init puts it back to false.
        ScreenSettings.DisableAntiAliasing = true;
        KamcordGameSettings.Init();
        Assert.False(Settings.KamcordEnabled);
        Assert.False(ScreenSettings.DisableAntiAliasing);

        GameObject button = new GameObject("KamcordButton");
        button.tag = "KamcordButton";
        UIBistateInteractivePanel panel = Create<UIBistateInteractivePanel>();
        KamcordRaceRecorder recorder = Build<KamcordRaceRecorder>(r =>
        {
            r.m_button = button;
            r.m_panel = panel;
        });
        Engine.Frame();
        // After one frame the recorder has cleared its button field, and the tagged object is
        // gone, since destruction takes effect at the end of that frame.
        Assert.Null(recorder.m_button);
        Assert.Null(GameObject.FindWithTag("KamcordButton"));

        recorder.Dismiss();
        // Dismiss deactivates the panel's object and BringIn reactivates it.
        Assert.False(panel.gameObject.activeInHierarchy);
        recorder.BringIn();
        Assert.True(panel.gameObject.activeInHierarchy);
    }

    [Fact]
    public void LapWaypointWarnsOnStart()
    {
        Create<LapWaypoint>();
        Engine.Frame();

        // The warning text is matched exactly as logged, spelling included.
        Assert.Equal(new[] { "[Warning] LapWaypoint is obselete" }, Engine.s_log);
    }
}
