using System.Collections.Generic;

public static class Language
{
    /// <summary>
    /// The text of a string ID. An unknown ID gives the ID itself.
    /// </summary>
    public static string Get(string _id)
    {
        string text;
        return s_english.TryGetValue(_id, out text) ? text : _id;
    }

    // The English string table
    private static Dictionary<string, string> s_english = new Dictionary<string, string>
    {
        { "ID_QuitGame_Title", "Quit Game" },
        { "ID_QuitGame_Desc", "Are you sure you want to quit?" },
        { "ID_CancelLC", "Cancel" },
        { "ID_OK", "OK" },
        { "ID_RateApp_Title", "Rate This Game" },
        { "ID_RateApp_Desc", "Enjoying the game? Please take a moment to rate it." },
    };
}
