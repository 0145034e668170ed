using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BootScene : MonoBehaviour 
{
    #region Unity overrides

    /// <summary>
    /// Order matters. Platform settings come before the boot event because it reads
    /// PlatformSettings.NativeResolution, and Analytics.Init comes before it or the event is
    /// dropped.
    /// </summary>
    IEnumerator Start()
    {    
        // We now start as soon as possible
        Debug.Log("Reached boot scene");

        // set up our game settings
        KamcordGameSettings.Init();

        // Set up platform
        PlatformSettings.Init();

        UIUtils.SetLowProfileMode(true);

        Analytics.Init();

        Dictionary<string, string> bootInfo = new Dictionary<string, string>();
        bootInfo["device"] = SystemInfo.deviceModel;
        bootInfo["graphicsDevice"] = SystemInfo.graphicsDeviceName;
        bootInfo["graphicsVendor"] = SystemInfo.graphicsDeviceVendor;
        bootInfo["resolution"] = PlatformSettings.NativeResolution.ToString();
        bootInfo["screenWidth"] = Screen.width.ToString();
        bootInfo["screenHeight"] = Screen.height.ToString();
        bootInfo["operatingSystem"] = SystemInfo.operatingSystem;
        bootInfo["simdSupported"] = Platform.IsSimdSupported.ToString();
        bootInfo["androidAPI"] = AndroidUtils.ApiLevel.ToString(); 
        Analytics.LogEvent("Boot", bootInfo);

        AutoRotation.Init();

        foreach (GameObject common in m_commonPrefabs)
        {
            Instantiate(common);
        }

        // One frame passes between instantiating the common prefabs and the backend prefabs.
        yield return null;

        // Can't have multiple backends loaded at once
        GameObject[] backEndPrefabs = m_googlePlayPrefabs;

        // A null backend set skips both the instantiation and its extra frame.
        if (backEndPrefabs != null)
        {
            foreach (GameObject backend in backEndPrefabs)
            {
                Instantiate(backend);
            }

            yield return null;
        }

        // Check if we have unlocked any achievements that would cause a rate prompt
        RateAppPrompt.CheckUnlocks();

        // A zero or negative delay skips the wait.
        if (m_delay > 0.0f)
        {
            yield return new WaitForSeconds(m_delay);
        }

        // This gives the instantiates above a chance to go through their Awake/Start functions
        yield return YieldCache.WaitForEndOfFrame;

        // When enabled, a full collection runs just before the scene load.
        if (m_collectGarbage)
        {
            System.GC.Collect();
        }

        Debug.Log(string.Format("Loading '{0}'", m_sceneToLoad));
        Application.LoadLevel(m_sceneToLoad);
    }
    #endregion


    #region Data
    public float m_delay;
    public GameObject[] m_commonPrefabs;
    public GameObject[] m_iOSPrefabs;
    public GameObject[] m_googlePlayPrefabs;
    public GameObject[] m_amazonPrefabs;
    public GameObject m_kamcordPrefab;
    public string m_sceneToLoad = "TitleScreen";  // Usually a loading screen
    public bool m_collectGarbage = true;
    public bool m_clearPNGsFromDocumentsFolder = true;
    #endregion
}
