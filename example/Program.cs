using UnityEngine;

/// <summary>
/// The start: does the engine's part for the boot scene. It builds the scene's object as the engine
/// would load it, with its prefabs, then runs frames until the title screen has loaded.
/// </summary>
public static class Program
{
    public static int Main()
    {
        GameObject common = Engine.Prefab("Common");
        common.AddComponent<GarbageCollector>();

        GameObject googlePlay = Engine.Prefab("GooglePlay");
        InAppPurchaseManager_GooglePlay store = googlePlay.AddComponent<InAppPurchaseManager_GooglePlay>();
        store.m_products = new ProductInfo[]
        {
            new ProductInfo { ID = "access_all_areas", m_handlerMethod = "AccessAllAreas" },
            new ProductInfo { ID = "vehicle_style_e", m_handlerMethod = "UnlockVehicleE" },
            new ProductInfo { ID = "pickups_strategy_guide", m_handlerMethod = "UnlockPickupsStrategyGuide" },
        };
        googlePlay.AddComponent<IAPHandler>();

        // The scene's object wakes once its fields are set, as the engine does on loading a scene.
        GameObject boot = new GameObject("BootScene");
        boot.SetActiveRecursively(false);
        BootScene bootScene = boot.AddComponent<BootScene>();
        bootScene.m_delay = 0.5f;
        bootScene.m_commonPrefabs = new GameObject[] { common };
        bootScene.m_googlePlayPrefabs = new GameObject[] { googlePlay };
        boot.SetActiveRecursively(true);

        return Engine.RunUntil(() => Application.loadedLevelName == "TitleScreen", 1000) ? 0 : 1;
    }
}
