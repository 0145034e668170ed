using UnityEngine;

/// <summary>
/// Runs the game from the RaceControl object.
/// </summary>
public class GameManager : MonoBehaviour
{
    public void BootToTitleScreen()
    {
        Application.LoadLevel("TitleScreen");
    }

    /// <summary>
    /// Returns whether the change was handled here. Only a race in progress would handle it, and
    /// there is none outside a race, so the caller updates the saves.
    /// </summary>
    public bool OnAccessAllAreas()
    {
        return false;
    }

    public bool OnRevokeAccessAllAreas()
    {
        return false;
    }
}
