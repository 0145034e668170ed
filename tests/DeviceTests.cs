/*
 * Checks device queries made through the Android layer. The rotation lock pins the screen
 * orientation, and a resume reads the lock setting again. Setting reads and writes go to the
 * device's settings table. Failed reads fall back to given defaults and leave no pending Java
 * exception. The rate prompt appears only after an unlock, is asked once, and opens the store page
 * on OK.
 */
using System;
using Android;
using UnityEngine;
using Xunit;

public class DeviceTests : EngineTest
{
    [Fact]
    public void RotationLockPinsTheOrientationAndResumeRereadsIt()
    {
        // A value of 0 is the locked setting: one frame after Init the orientation is expected to
        // be pinned to LandscapeLeft.
        SettingsSystem.s_table[SettingsSystem.ACCELEROMETER_ROTATION] = 0;
        Screen.orientation = ScreenOrientation.AutoRotation;
        AutoRotation.Init();
        Engine.Frame();
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);

        Screen.orientation = ScreenOrientation.LandscapeRight;
        // Pause(false) resumes; with rotation still locked the current LandscapeRight is kept
        // rather than reset.
        Engine.Pause(false);
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);

        SettingsSystem.s_table[SettingsSystem.ACCELEROMETER_ROTATION] = 1;
        // A pause must not act on the changed setting; only the resume that follows restores
        // AutoRotation.
        Engine.Pause(true);
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
        Engine.Pause(false);
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
    }

    [Fact]
    public void AndroidQueriesReadAndWriteTheDevice()
    {
        Assert.Equal(19, AndroidUtils.ApiLevel);
        Assert.False(AndroidUtils.IsAlwaysFinishActivitiesEnabled);
        Assert.True(AndroidUtils.PutSettingsInt("System", "ALWAYS_FINISH_ACTIVITIES", 1));
        Assert.True(AndroidUtils.IsAlwaysFinishActivitiesEnabled);
        // The read succeeds, so the default 7 is ignored and the stored 1 comes back.
        Assert.True(AndroidUtils.GetSettingsInt("System", "ACCELEROMETER_ROTATION", out int rotation, 7));
        Assert.Equal(1, rotation);

        Assert.True(AndroidUtils.IsGooglePlayServicesAvailable);
        // A status of 2 is expected to make Play Services count as unavailable.
        GooglePlayServicesUtil.s_status = 2;
        Assert.False(AndroidUtils.IsGooglePlayServicesAvailable);
    }

    [Fact]
    public void FailedAndroidReadsFallBackAndClearTheException()
    {
        // With the version class missing, the API level falls back to 8.
        Device.s_classes.Remove("android.os.Build$VERSION");
        Assert.Equal(8, AndroidUtils.ApiLevel);

        // An unknown setting makes the read fail and hands back the default 5.
        Assert.False(AndroidUtils.GetSettingsInt("System", "NO_SUCH_SETTING", out int value, 5));
        Assert.Equal(5, value);
        Assert.False(AndroidUtils.PutSettingsInt("System", "NO_SUCH_SETTING", 1));
        // No Java exception may remain pending after the failed calls.
        Assert.Equal(IntPtr.Zero, AndroidJNI.ExceptionOccurred());
    }

    [Fact]
    public void RateAppAsksOnceAfterAnUnlockAndOkOpensTheStore()
    {
        // Nothing unlocked yet, so no prompt.
        RateAppPrompt.CheckUnlocks();
        Assert.Null(AlertDialogBuilder.s_shown);

        GlobalSave.UnlockVehicleStyle(5);
        RateAppPrompt.CheckUnlocks();
        AlertDialogBuilder.s_shown.Press(true);
        Assert.StartsWith("market://details?id=", Assert.Single(Engine.s_openedUrls));

        // Asked once already, so a later check shows nothing even though the unlock remains.
        RateAppPrompt.CheckUnlocks();
        Assert.Null(AlertDialogBuilder.s_shown);
    }
}
