using UnityEngine;

/// <summary>
/// Asks the player, once, to rate the game after something has been unlocked.
/// </summary>
public static class RateAppPrompt
{
    public static void CheckUnlocks()
    {
        if (PlayerPrefs.GetInt(c_askedKey, 0) != 0 || !GlobalSave.IsAnythingUnlocked)
        {
            return;
        }

        // Asked once, whatever the answer
        PlayerPrefs.SetInt(c_askedKey, 1);
        Platform.ShowDialog(Language.Get("ID_RateApp_Title"), Language.Get("ID_RateApp_Desc"),
                            Language.Get("ID_CancelLC"), Language.Get("ID_OK"), OnClosed);
    }

    private static void OnClosed(bool _confirmed)
    {
        if (_confirmed)
        {
            Application.OpenURL(c_storePage);
        }
    }

    private const string c_askedKey = "RateAppPrompt.Asked";
    private const string c_storePage = "market://details?id=YOUR_PACKAGE_NAME";
}
