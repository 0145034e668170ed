/// <summary>
/// A process-wide flag, false until some code sets it; nothing here saves it.
/// </summary>
public static class ScreenSettings
{
    public static bool DisableAntiAliasing = false;
}
