using UnityEngine;

public static class PlatformSettings
{
    /// <summary>
    /// Called once on boot, before anything changes the resolution.
    /// </summary>
    public static void Init()
    {
        NativeResolution = Screen.currentResolution;
    }

    public static Resolution NativeResolution;
    public static bool EnableLightShafts = true;
}
