/// <summary>
/// Process-wide toggles held in memory only, back at these defaults each run.
/// </summary>
public static class Settings
{
    public static bool KamcordEnabled = true;
    public static bool DynamicCamera = true;
    public static bool DynamicCameraTrackAI = false;
}
