/*
 * Drives BackButton with key presses through the frame loop. The button is clicked on the frame
 * that sees Escape released, and only when the gamepad rule allows. With m_quitApp set, Escape
 * pauses the game and asks through a dialog. OK sends the activity to the back and finishes it at
 * the next application pause. Cancel restores the time scale so that Escape can ask again.
 */
using Android;
using UnityEngine;
using Xunit;

public class BackButtonTests : EngineTest
{
    /// <summary>
    /// Press and release each get their own frame, because the tests show the click happens on
    /// release: holding Escape across two frames gives no click.
    /// </summary>
    private static void Escape()
    {
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Engine.ReleaseKey(KeyCode.Escape);
        Engine.Frame();
    }

    [Fact]
    public void EscapePressesAndReleasesTheButton()
    {
        Create<UIManager>();
        UIButton button = Create<UIButton>();
        int clicks = 0;
        button.m_onClick = () => ++clicks;
        BackButton backButton = button.gameObject.AddComponent<BackButton>();
        // A gamepad-exclusive button with a joystick connected ignores Escape, so clicks stays 0.
        backButton.m_gamepadExclusive = true;
        Input.s_joystickNames = new[] { "Gamepad" };
        Engine.Frame();

        Escape();
        Assert.Equal(0, clicks);

        // With no joysticks the same button answers Escape, but only once the key is let go.
        Input.s_joystickNames = new string[0];
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(2);
        Assert.Equal(0, clicks);
        Engine.ReleaseKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void QuitAsksThenOkMovesToTheBackAndThePauseFinishes()
    {
        Create<UIManager>();
        Create<BackButton>().m_quitApp = true;
        Engine.Frame();

        Escape();
        // A time scale of 0 shows that the game pauses while the dialog is up.
        Assert.Equal(0.0f, Time.timeScale);
        Assert.Equal(("Quit Game", "Are you sure you want to quit?", "OK", "Cancel"),
            (AlertDialogBuilder.s_shown.m_title, AlertDialogBuilder.s_shown.m_message, AlertDialogBuilder.s_shown.m_positiveText, AlertDialogBuilder.s_shown.m_negativeText));

        // OK only sends the activity to the back; Activity.s_finished is expected to become true
        // only once Engine.Pause(true) reports the application pause.
        AlertDialogBuilder.s_shown.Press(true);
        Assert.True(Activity.s_inBackground);
        Assert.False(Activity.s_finished);
        Engine.Pause(true);
        Assert.True(Activity.s_finished);
    }

    [Fact]
    public void CancelResumesTheGame()
    {
        Create<UIManager>();
        Create<BackButton>().m_quitApp = true;
        Engine.Frame();

        Escape();
        // Cancel followed by a pause must leave the game neither paused, backgrounded nor
        // finished.
        AlertDialogBuilder.s_shown.Press(false);
        Engine.Pause(true);

        Assert.Equal(1.0f, Time.timeScale);
        Assert.False(Activity.s_inBackground || Activity.s_finished);
        Escape();
        // A second Escape shows the dialog again, so cancelling does not use up the prompt.
        Assert.NotNull(AlertDialogBuilder.s_shown);
    }
}
