using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handler for In App Purchases
/// </summary>
public class IAPHandler : MonoBehaviour
{
	private InAppPurchaseManager m_iapManager;
	private ProductInfo[] m_products;
	
	public RaceCampaign[] m_singlePlayerCampaigns;			
	
	private void Start()
	{
		// Save IAPManager reference and cache product ID
		m_iapManager = InAppPurchaseManager.Get;
		if (m_iapManager != null)
		{
			m_products = m_iapManager.m_products;
		}
		
		// Attach to the manager events
		InAppPurchaseManager_GooglePlay.PurchaseVerifiedEvent += OnPurchaseSucceeded;
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
	}
	
	private void OnDestroy()
	{
		// Detach from events
		InAppPurchaseManager_GooglePlay.PurchaseVerifiedEvent -= OnPurchaseSucceeded;
		GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
	}
	
	/// <summary>
	/// Callback. Purchase succeeded.
	/// </summary>
	private void OnPurchaseSucceeded(GooglePurchase _purchase)
	{
		ProductInfo product = FindProduct(_purchase.productId);
		if (product == null)
		{
			Debug.LogError(string.Format("Unrecognised product purchased: {0}", _purchase.productId));
			return;
		}
		
		// Process the purchase, invoke the correct handler method
		SendMessage(product.m_handlerMethod, 1);
		
		// Log this
		LogPurchase(product.ID);
	}
	
	/// <summary>
	/// Callback. Retrieving all purchased items succeeded.
	/// </summary>
	private void OnQueryInventorySucceeded(List<GooglePurchase> _purchases, List<GoogleSkuInfo> _skus)
	{
		foreach(var iter in _purchases)
		{
			ProductInfo product = FindProduct(iter.productId);
			if (product == null)
			{
				Debug.LogError(string.Format("Unrecognised product purchased: {0}", iter.productId));
				continue;
			}
			
			SendMessage(product.m_handlerMethod, -1);
			
			// Log this
			LogRestore(product.ID);
		}
	}
	
	/// <summary>
	/// Find a product by it's id
	/// </summary>
	private ProductInfo FindProduct(string _id)
	{
		foreach (ProductInfo productIter in m_products)
		{
			if (productIter.ID == _id)
			{
				return productIter;
			}
		}
		return null;
	}
	

	// Handler methods for processing purchases
	// Note: The quantity argument specifies if its a live purchase (1), or a restore (-1)

	/// <summary>
	/// Unlock the selected All Access Pass and any upgrades.
	/// </summary>
	private void AccessAllAreas(int _quantity)
	{
		Debug.Log("AccessAllAreas called");
		
		// See if the current GameManager can pop us a level
		bool isManagerHandlingWarpToEnd = false;
		GameObject raceObj = GameObject.FindGameObjectWithTag("RaceControl");
		if (raceObj != null)
		{
			GameManager raceManager = raceObj.GetComponent<GameManager>();
			if (raceManager != null)
			{
				isManagerHandlingWarpToEnd = raceManager.OnAccessAllAreas();
			}
		}
		
		// No: Warp to End
		if (!isManagerHandlingWarpToEnd)
		{
			SaveManager saveManager = SaveManager.Find();
			if(saveManager != null)
			{
				// Mark all saves bypassed locks
				var saves = saveManager.Saves;
				foreach(RaceCampaignSave iter in saves)
				{
					iter.LocksDisabled = true;
					iter.UpdateSaveData();
				}
			}
		}
	}
	
	/// <summary>
	/// Revokes the selected All Access Pass and any upgrades.
	/// </summary>
	private void RevokeAccessAllAreas()
	{
		Debug.Log("RevokeAccessAllAreas called");
		
		// See if the current GameManager can pop us a level
		bool isManagerHandlingWarpToEnd = false;
		GameObject raceObj = GameObject.FindGameObjectWithTag("RaceControl");
		if (raceObj != null)
		{
			GameManager raceManager = raceObj.GetComponent<GameManager>();
			if (raceManager != null)
			{
				isManagerHandlingWarpToEnd = raceManager.OnRevokeAccessAllAreas();
			}
		}
		
		// No: Warp to End
		if (!isManagerHandlingWarpToEnd)
		{
			SaveManager saveManager = SaveManager.Find();
			if(saveManager != null)
			{
				// Mark all saves no longer bypassed locks
				var saves = saveManager.Saves;
				foreach(RaceCampaignSave iter in saves)
				{
					iter.LocksDisabled = false;
					iter.UpdateSaveData();
				}
			}
		}
	}
	
	/// <summary>
	/// Unlock a selected vehicle style
	/// </summary>
	/// <param name="_styleIndex"> Style index to unlock. See Vehicle.VehicleStyle for available options. </param>
	private void UnlockVehicle(int _quantity, int _styleIndex)
	{
		Debug.Log("UnlockVehicle " + _styleIndex);
		GlobalSave.UnlockVehicleStyle(_styleIndex);
	}

	/// <summary>
	/// Revoke a selected vehicle style
	/// </summary>
	/// <param name="_styleIndex"> Style index to revokde. See Vehicle.VehicleStyle for available options. </param>
	private void RevokeVehicle(int _styleIndex)
	{
		Debug.Log("RevokeVehicle " + _styleIndex);
		GlobalSave.RevokeVehicleStyle(_styleIndex);
	}

	/// <summary>
	/// Unlock the 'Epic' vehicle style
	/// </summary>
	private void UnlockVehicleE(int _quantity)
	{
		UnlockVehicle(_quantity, 4);
	}
	
	private void RevokeVehicleE()
	{
		RevokeVehicle(4);
	}
	
	/// <summary>
	/// Unlock the 'F' vehicle style
	/// </summary>
	private void UnlockVehicleF(int _quantity)
	{
		UnlockVehicle(_quantity, 5);
	}
	
	private void RevokeVehicleF()
	{
		RevokeVehicle(5);
	}

	/// <summary>
	/// Unlock the 'G' vehicle style
	/// </summary>
	private void UnlockVehicleG(int _quantity)
	{
		UnlockVehicle(_quantity, 6);
	}
	
	private void RevokeVehicleG()
	{
		RevokeVehicle(6);
	}
	
	/// <summary>
	/// Unlock the 'H' vehicle style
	/// </summary>
	private void UnlockVehicleH(int _quantity)
	{
		UnlockVehicle(_quantity, 7);
	}
	
	private void RevokeVehicleH()
	{
		RevokeVehicle(7);
	}
	
	/// <summary>
	/// Unlock Pickups Strategy Guide
	/// </summary>
	private void UnlockPickupsStrategyGuide(int _quantity)
	{
		GlobalSave.UnlockPickupsStrategyGuide();
	}
	
	/// <summary>
	/// Unlock Time Trial Strategy Guide
	/// </summary>
	private void UnlockTimeTrialStrategyGuide(int _quantity)
	{
		GlobalSave.UnlockTimeTrialStrategyGuide();
	}
	
	/// <summary>
	/// Readable platform name for logging
	/// </summary>
	private string StoreName
	{
		get 
		{ 
			return "Google Play";
		}
	}

	// Logging
	private void LogPurchase(string _id)
	{
		Analytics.LogEvent("IAPPurchase", "ID", _id, "Store", StoreName);
	}
	
	private void LogRestore(string _id)
	{
		Analytics.LogEvent("IAPRestore", "ID", _id, "Store", StoreName);
	}
	
	private void LogRevoke(string _id)
	{
		Analytics.LogEvent("IAPRevoke", "ID", _id, "Store", StoreName);
	}
}
