using System;
using UnityEngine;

/// <summary>
/// The Google Play store backend.
/// </summary>
public class InAppPurchaseManager_GooglePlay : InAppPurchaseManager
{
    public static event Action<GooglePurchase> PurchaseVerifiedEvent;

    /// <summary>
    /// Starts the billing plug-in and asks for what the player owns; IAPHandler restores it.
    /// </summary>
    private void Start()
    {
        GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        GoogleIAB.init(c_publicKey);

        string[] productIds = new string[m_products.Length];
        for (int i = 0; i < m_products.Length; ++i)
        {
            productIds[i] = m_products[i].ID;
        }

        GoogleIAB.queryInventory(productIds);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
    }

    private void OnPurchaseSucceeded(GooglePurchase _purchase)
    {
        if (PurchaseVerifiedEvent != null)
        {
            PurchaseVerifiedEvent(_purchase);
        }
    }

    #region HiddenStrings
    private static readonly string c_publicKey =
      "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    #endregion
}
