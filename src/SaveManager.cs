using UnityEngine;

public class SaveManager : MonoBehaviour
{
    public RaceCampaign[] m_campaigns;

    /// <summary>
    /// The one in the scene, or null.
    /// </summary>
    public static SaveManager Find()
    {
        SaveManager[] saveManagers = FindObjectsOfType(typeof(SaveManager)) as SaveManager[];
        return saveManagers.Length > 0 ? saveManagers[0] : null;
    }

    /// <summary>
    /// One save for each campaign, loaded on first use.
    /// </summary>
    public RaceCampaignSave[] Saves
    {
        get
        {
            if (m_saves == null)
            {
                m_saves = new RaceCampaignSave[m_campaigns.Length];
                for (int i = 0; i < m_campaigns.Length; ++i)
                {
                    m_saves[i] = new RaceCampaignSave(m_campaigns[i]);
                }
            }

            return m_saves;
        }
    }

    private RaceCampaignSave[] m_saves;
}
