/*
 * Checks in-app purchases from the store's reports to their effects. BuildStore instantiates the
 * Google Play prefab with a product list that names a handler method for each product ID, then
 * runs two frames. StoreReports then invokes the store manager's private static events directly. A
 * recognised purchase runs its handler and logs an analytics event, while an unknown product only
 * logs an error. Owned products in an inventory reply are restored and logged one by one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PurchaseTests : EngineTest
{
    /// <summary>
    /// The Google Play prefab as boot instantiates it, once the store stand-in has answered.
    /// </summary>
    private static void BuildStore()
    {
        // Analytics is started so that the purchase and restore events are recorded and Events()
        // can read them.
        Analytics.Init();
        GameObject googlePlay = Engine.Prefab("GooglePlay");
        googlePlay.AddComponent<InAppPurchaseManager_GooglePlay>().m_products = new[]
        {
            new ProductInfo { ID = "all", m_handlerMethod = "AccessAllAreas" },
            new ProductInfo { ID = "e", m_handlerMethod = "UnlockVehicleE" },
            new ProductInfo { ID = "f", m_handlerMethod = "UnlockVehicleF" },
            new ProductInfo { ID = "g", m_handlerMethod = "UnlockVehicleG" },
            new ProductInfo { ID = "h", m_handlerMethod = "UnlockVehicleH" },
            new ProductInfo { ID = "pickups", m_handlerMethod = "UnlockPickupsStrategyGuide" },
            new ProductInfo { ID = "timetrial", m_handlerMethod = "UnlockTimeTrialStrategyGuide" },
        };
        googlePlay.AddComponent<IAPHandler>();
        UnityEngine.Object.Instantiate(googlePlay);
        // Two frames give the prefab time to wake and the first inventory query time to be
        // answered.
        Engine.Run(2);
    }

    /// <summary>
    /// What only a paying store would report: code among the tests alone makes it paid.
    /// </summary>
    private static void StoreReports(string _event, params object[] _args)
    {
        // Takes the event's delegate field by the event's name and invokes it with the given
        // arguments, as if the store had raised it.
        FieldInfo handlers = typeof(GoogleIABManager).GetField(_event, BindingFlags.Static | BindingFlags.NonPublic);
        ((Delegate)handlers.GetValue(null)).DynamicInvoke(_args);
    }

    [Fact]
    public void AVerifiedPurchaseRunsItsHandlerAndIsLogged()
    {
        BuildStore();
        // Two campaigns, so the test can show that one purchase of "all" unlocks every campaign
        // and not just the first.
        Create<SaveManager>().m_campaigns = new[] { new RaceCampaign { m_name = "A" }, new RaceCampaign { m_name = "B" } };

        StoreReports("purchaseSucceededEvent", new GooglePurchase { productId = "all" });
        // An unknown product is expected to log an error and add no analytics event.
        StoreReports("purchaseSucceededEvent", new GooglePurchase { productId = "unknown" });

        Assert.True(new RaceCampaignSave(new RaceCampaign { m_name = "A" }).LocksDisabled);
        Assert.True(new RaceCampaignSave(new RaceCampaign { m_name = "B" }).LocksDisabled);
        Assert.Equal(new[] { "IAPPurchase {ID=all, Store=Google Play}" }, Events());
        Assert.Contains("[Error] Unrecognised product purchased: unknown", Engine.s_log);
    }

    [Fact]
    public void OwnedPurchasesAreRestoredAndTheStoreAloneOwnsNothing()
    {
        BuildStore();
        // The first inventory reply owns nothing, so nothing is unlocked yet.
        Assert.Contains("[Log] GoogleIAB: inventory query answered: 0 purchases, 7 products", Engine.s_log);
        Assert.False(GlobalSave.IsAnythingUnlocked);

        List<GooglePurchase> owned = new List<GooglePurchase>();
        foreach (string id in new[] { "e", "f", "g", "h", "pickups", "timetrial", "unknown" })
        {
            owned.Add(new GooglePurchase { productId = id });
        }

        StoreReports("queryInventorySucceededEvent", owned, new List<GoogleSkuInfo>());
        // 0xF0 is bits 4 to 7, one bit for each of the vehicles e, f, g and h.
        Assert.Equal(0xF0, PlayerPrefs.GetInt("GlobalSave.VehicleStyles"));
        Assert.Equal(1, PlayerPrefs.GetInt("GlobalSave.PickupsStrategyGuide"));
        Assert.Equal(1, PlayerPrefs.GetInt("GlobalSave.TimeTrialStrategyGuide"));
        // Six known products give six IAPRestore events; the unknown one only logs an error.
        Assert.Equal(6, Events().FindAll(e => e.StartsWith("IAPRestore {ID=")).Count);
        Assert.Contains("[Error] Unrecognised product purchased: unknown", Engine.s_log);
    }
}
