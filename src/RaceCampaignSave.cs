/*
 * Mirrors one PlayerPrefs flag per campaign. The constructor reads it into LocksDisabled, and
 * changes reach the prefs only when UpdateSaveData writes them back.
 */
using UnityEngine;

/// <summary>
/// A campaign's progress, kept in PlayerPrefs.
/// </summary>
public class RaceCampaignSave
{
    public RaceCampaignSave(RaceCampaign _campaign)
    {
        m_locksDisabledKey = "RaceCampaign." + _campaign.m_name + ".LocksDisabled";
        LocksDisabled = PlayerPrefs.GetInt(m_locksDisabledKey, 0) != 0;
    }

    public bool LocksDisabled { get; set; }

    public void UpdateSaveData()
    {
        PlayerPrefs.SetInt(m_locksDisabledKey, LocksDisabled ? 1 : 0);
    }

    private string m_locksDisabledKey;
}
