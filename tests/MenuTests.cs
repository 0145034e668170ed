/*
 * Drives MenuScript through the GUI. Each Click finds a drawn control by its text and runs the
 * frame that answers it. The menu fades in over its first frames, and its toggles change the
 * persistent state and the settings. Its player-count buttons keep at least one player and at most
 * four in total. A track button shows a loading label and loads that level, and Quit ends the
 * application.
 */
using UnityEngine;
using Xunit;

public class MenuTests : EngineTest
{
    private static void BuildMenu()
    {
        GUISkin skin = new GUISkin();
        // The three custom styles handed to the menu through its skin.
        skin.customStyles = new[] { new GUIStyle { name = "Title" }, new GUIStyle { name = "MenuLabel" }, new GUIStyle { name = "button" } };
        Build<MenuScript>(m => m.guiSkin = skin);
        Engine.Frame();
    }

    [Fact]
    public void MenuFadesInAndItsControlsChangeTheSettingsAndLoadATrack()
    {
        BuildMenu();
        // One frame in, the GUI alpha is still low, so the menu is fading in.
        Assert.InRange(GUI.color.a, 0.01f, 0.1f);

        Click("Hard");
        Click("Dynamic Camera");
        Click("Track AI Players");
        Click("AI Control Humans");
        Assert.Equal(AIDifficulty.Hard, PersistentState.Get().aiDifficulty);
        Assert.False(Settings.DynamicCamera);
        Assert.True(Settings.DynamicCameraTrackAI);
        Assert.True(PersistentState.Get().m_aiControlHumans);

        // After 25 more frames the fade has reached full opacity.
        Engine.Run(25);
        Assert.Equal(1.0f, GUI.color.a);
        Click("Track MAH 2");
        Assert.Contains(Engine.s_drawn, d => d.m_text == "Loading...");
        Assert.Equal("Track_MAH_2", Application.loadedLevelName);
    }

    [Fact]
    public void PlayerCountsNeverReachZeroInAllNorPassFour()
    {
        BuildMenu();
        PersistentState state = PersistentState.Get();

        // Index 0 picks the human count's buttons and index 1 the AI count's, since both rows draw
        // "-" and "+".
        Click("-", 0);
        Assert.Equal((1, 0), (state.numPlayersToSpawn, state.numAIPlayersToSpawn));
        for (int i = 0; i < 5; ++i)
        {
            Click("+", 1);
        }

        // From (1, 0), five AI increments end at (0, 4): AI stops at four, and a human gave way so
        // that the total stays at four.
        Assert.Equal((0, 4), (state.numPlayersToSpawn, state.numAIPlayersToSpawn));
        Click("-", 1);
        Assert.Equal((0, 3), (state.numPlayersToSpawn, state.numAIPlayersToSpawn));
        Click("+", 0);
        Click("+", 0);
        // From (0, 3), two human increments give (2, 2), so the AI count gives way to keep the
        // total at four.
        Assert.Equal((2, 2), (state.numPlayersToSpawn, state.numAIPlayersToSpawn));
    }

    [Fact]
    public void QuitQuits()
    {
        BuildMenu();
        Click("Quit");

        Assert.True(Engine.s_quit);
    }
}
