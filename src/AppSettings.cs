public static class AppSettings
{
    /// <summary>
    /// The app's version, as reported to analytics.
    /// </summary>
    public const string VersionTrimmed = "1.0";
}
