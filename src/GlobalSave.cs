/*
 * Stores unlocks as integers under three fixed PlayerPrefs keys, each read with a default of 0, so
 * a fresh install has nothing unlocked. The guides are only ever set to 1 here, while styles can
 * be set and cleared.
 */
using UnityEngine;

/// <summary>
/// What the player has unlocked across the game, kept in PlayerPrefs.
/// </summary>
public static class GlobalSave
{
    public static void UnlockVehicleStyle(int _styleIndex)
    {
        // Reading the mask first keeps the other styles' bits: with mask 1 and index 2, 1 | 4
        // gives 5. C# masks the shift count to five bits, so index 32 lands on bit 0.
        PlayerPrefs.SetInt(c_vehicleStylesKey, PlayerPrefs.GetInt(c_vehicleStylesKey, 0) | (1 << _styleIndex));
    }

    public static void RevokeVehicleStyle(int _styleIndex)
    {
        PlayerPrefs.SetInt(c_vehicleStylesKey, PlayerPrefs.GetInt(c_vehicleStylesKey, 0) & ~(1 << _styleIndex));
    }

    public static void UnlockPickupsStrategyGuide()
    {
        PlayerPrefs.SetInt(c_pickupsStrategyGuideKey, 1);
    }

    public static void UnlockTimeTrialStrategyGuide()
    {
        PlayerPrefs.SetInt(c_timeTrialStrategyGuideKey, 1);
    }

    public static bool IsAnythingUnlocked
    {
        get
        {
            return PlayerPrefs.GetInt(c_vehicleStylesKey, 0) != 0
                || PlayerPrefs.GetInt(c_pickupsStrategyGuideKey, 0) != 0
                || PlayerPrefs.GetInt(c_timeTrialStrategyGuideKey, 0) != 0;
        }
    }

    // Vehicle styles are a bit mask, one bit a style index
    private const string c_vehicleStylesKey = "GlobalSave.VehicleStyles";
    private const string c_pickupsStrategyGuideKey = "GlobalSave.PickupsStrategyGuide";
    private const string c_timeTrialStrategyGuideKey = "GlobalSave.TimeTrialStrategyGuide";
}
