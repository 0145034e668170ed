// Stand-in for the Google Play billing plug-in, which can't be had here. Its store answers unpaid: an
// inventory query is answered on a later frame, as a service would, with no purchases. Nothing in it
// makes a product owned or a purchase succeed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class GooglePurchase
{
    public string productId;
}

public sealed class GoogleSkuInfo
{
    public string productId;
}

public static class GoogleIAB
{
    /// <summary>
    /// Starts the plug-in: its manager object delivers the store's answers.
    /// </summary>
    public static void init(string _publicKey)
    {
        if (GoogleIABManager.s_instance == null)
        {
            GameObject.DontDestroyOnLoad(new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>());
        }
    }

    public static void queryInventory(string[] _skus)
    {
        GoogleIABManager.s_answers.Add(() => GoogleIABManager.AnswerInventory(_skus));
    }
}

public class GoogleIABManager : MonoBehaviour
{
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    // Raised only by a store that takes payment, which this one never does.
#pragma warning disable CS0067
    public static event Action<GooglePurchase> purchaseSucceededEvent;
#pragma warning restore CS0067

    internal static GoogleIABManager s_instance;
    internal static List<Action> s_answers = new List<Action>();

    private void Awake()
    {
        s_instance = this;
    }

    private void Update()
    {
        Action[] answers = s_answers.ToArray();
        s_answers.Clear();
        foreach (Action answer in answers)
        {
            answer();
        }
    }

    internal static void AnswerInventory(string[] _skus)
    {
        List<GoogleSkuInfo> skus = _skus.Select(s => new GoogleSkuInfo { productId = s }).ToList();
        Debug.Log("GoogleIAB: inventory query answered: 0 purchases, " + skus.Count + " products");
        if (queryInventorySucceededEvent != null)
        {
            queryInventorySucceededEvent(new List<GooglePurchase>(), skus);
        }
    }
}
