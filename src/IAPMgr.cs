/*
 * Runs in-app purchases through Unity IAP. It registers the consumable and non-consumable SKUs
 * with the store. A purchase request saves the SKU, price and shop slot in static fields and asks
 * the store to start the purchase. The store's ProcessPurchase callback then checks the returned
 * product against that saved SKU and passes a success to ShopMgr. Receipt flags for the
 * non-consumable packs are mapped onto shop ids through CheckNonConsum. The store objects and
 * request state are static, so they outlast a single instance; curIAPMgr tracks the most recently
 * started instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using IVMiniJSON;
using ScottGarland;

public class IAPMgr: MonoBehaviour, IStoreListener
{
	protected static readonly string[] arStr_ConsumSKU = new string[]{
		"tapdish.dia1","tapdish.dia2","tapdish.dia3","tapdish.dia4",
		"tapdish.dia5","tapdish.dia6"
	};
	
	protected static readonly string[] arStr_NonconsumSKU = new string[]{
		"tapdish.octostouch","tapdish.rubypack1","tapdish.rubypack2","tapdish.beenpack",
		"tapdish.rmvinterstitial"
	};
	
	protected static double dItemPrice = 0;
	protected static string strItemSKU = string.Empty;
	
	protected static int iShopType = 0;
	protected static int iShopIndex = 0;
	protected static int iBuyType = 0;
	
	/// <summary>
	/// Counter that is nonzero while one of these methods is running; BuyCashItem refuses new
	/// requests while it is above zero.
	/// </summary>
	protected static int iLoading = 0;
	
	// Cached Unity IAP objects
	public ShopMgr cmpShopMgr;
	public UIGame cmpUIGame;
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	
	protected static IAPMgr curIAPMgr = null;
	
	void Start()
	{
		iLoading++;
		
		curIAPMgr = this;
		
		// The store controller is static, so a later instance reuses an existing initialization
		// instead of registering products again.
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
		iLoading--;
	}
	
	void OnDestroy()
	{
		curIAPMgr = null;
	}
	
	public void BuyCashItem(string sku, int ishoptype, int ishopindex, int itype)
	{
		if (iLoading > 0)
		{
			return;
		}
		
		iLoading++;
		if (!IsInitialized())
		{
			if (cmpUIGame != null)
			{
				cmpUIGame.OpenPanelMessage(LocalizationText.GetText("msg_inappinit"));
			} else {
				//keep it
			}
			iLoading--;
			return;
		}
		strItemSKU = sku;
		// Both indices must be valid for shopDataWList; the price is only kept in a static field
		// here.
		dItemPrice = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyPrice;
		iShopType = ishoptype;
		iShopIndex = ishopindex;
		iBuyType = itype;
		// The outcome arrives later through ProcessPurchase or OnPurchaseFailed, which rely on the
		// static fields set just above.
		BuyProductID(strItemSKU);
		iLoading--;
		return;
	}
	
	public void OnSucceededBuyItem()
	{
		iLoading++;
		switch (iBuyType)
		{
			// Only buy type 5 completes a shop purchase; every other type shows the failure
			// message instead.
			case 5:
				if (cmpShopMgr != null)
				{
					cmpShopMgr.ShopBuyComplete(iShopType, iShopIndex);
				}else {
					//keep it.
				}
				break;
			default:
				OnFailedBuyItem();
				break;
		}
		iLoading--;
		return;
	}
	
	public void OnFailedBuyItem()
	{
		iLoading++;
		if (cmpUIGame != null)
		{
			cmpUIGame.OpenPanelMessage(LocalizationText.GetText("msg_inappfail"));
		} else {
			//keep it
		}
		iLoading--;
		return;
	}
	
	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}
		
		iLoading++;
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		for (int i=0; i < arStr_ConsumSKU.Length; i++)
		{
			builder.AddProduct(arStr_ConsumSKU[i], ProductType.Consumable);
		}
		
		for (int i=0; i < arStr_NonconsumSKU.Length; i++)
		{
			builder.AddProduct(arStr_NonconsumSKU[i], ProductType.NonConsumable);
		}
		
		// The store answers through OnInitialized or OnInitializeFailed on this listener.
		UnityPurchasing.Initialize(this, builder);
		iLoading--;
		return;
	}
	
	
	private bool IsInitialized()
	{
		return (m_StoreController != null && m_StoreExtensionProvider != null);
	}
	
	
	public void CheckNonConsum()
	{
		if (!IsInitialized())
		{
			return;
		}
		
		// Shop ids 3, 21, 22, 23 and 25 follow the order of arStr_NonconsumSKU, so reordering that
		// array changes which pack each id receives.
		CheckBuy(3,m_StoreController.products.WithID(arStr_NonconsumSKU[0]).hasReceipt);
		
		CheckBuy(21,m_StoreController.products.WithID(arStr_NonconsumSKU[1]).hasReceipt);
		
		CheckBuy(22,m_StoreController.products.WithID(arStr_NonconsumSKU[2]).hasReceipt);
		
		CheckBuy(23,m_StoreController.products.WithID(arStr_NonconsumSKU[3]).hasReceipt);
		
		CheckBuy(25,m_StoreController.products.WithID(arStr_NonconsumSKU[4]).hasReceipt);
	}
	
	protected void CheckBuy(int iid, bool bbuy)
	{
		if (cmpShopMgr != null)
		{
			cmpShopMgr.CheckNonConsum(iid, bbuy);
		}else {
			//keep it
		}
		
	}
	
	
	private void BuyProductID(string productId)
	{
		iLoading++;
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
			Product product = m_StoreController.products.WithID(productId);
			
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				m_StoreController.InitiatePurchase(product);
			} else {
				//keep it.
			}
		}
		else {
			//keep it.
		}
		iLoading--;
	}
	
	public string GetProductPrice(string productId)
	{
		// Gets the locale and price ona product
		if (productId == null || productId.Length < 1)
		{
			return null;
		}
		
		if (IsInitialized())
		{
			return m_StoreController.products.WithID(productId).metadata.localizedPriceString;
		}
		
		return null;
	}
	
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			return;
		}
		
		iLoading++;
		// The store hands back the receipts of the paid packs; the saved flags follow them
		CheckNonConsum();
		iLoading--;
	}
	
	// Callback function, requested by IStoreListener, sent when Purchasing successfully initializes
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
		
		m_StoreExtensionProvider = extensions;
		
		if (cmpShopMgr != null)
		{
			cmpShopMgr.ReInitCashPrice();
		}
		
		CheckNonConsum();
	}
	
	
	// Callback function, requested by IStoreListener, sent when Purchasing fails to initialize
	public void OnInitializeFailed(InitializationFailureReason error)
	{
	}
	
	// Callback function, requested by IStoreListener, to return the result of a purchase attempt.
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Debug.Log("UnityIAP ProcessPurchase: " +e.purchasedProduct.definition.storeSpecificId + " : " + strItemSKU);
		bool validPurchase = true;		
		
		string strproductID = e.purchasedProduct.definition.id;
		decimal pricelocal = e.purchasedProduct.metadata.localizedPrice;
		string strcurrencycode = e.purchasedProduct.metadata.isoCurrencyCode;
		string strreceipt = e.purchasedProduct.receipt;
		string strsignature = null;

		if (strreceipt != null){

			// The receipt is JSON whose "Payload" entry is itself a JSON string; only its
			// "signature" is read, and it is sent to analytics.
			Dictionary<string,object> jsonreceipt = (Dictionary<string, object>)Json.Deserialize(strreceipt);
			if (jsonreceipt != null)
			{
				Dictionary<string,object> jsonPayload = (Dictionary<string, object>)Json.Deserialize(jsonreceipt["Payload"].ToString());
				if (jsonPayload != null)
				{
					strsignature = jsonPayload["signature"].ToString();
				}
			}	
		}

		if (validPurchase) {
			// A purchase for any product other than the last requested SKU is logged but grants
			// nothing here, and it is still reported to analytics under the saved SKU.
			if (String.Equals(strproductID, strItemSKU, StringComparison.Ordinal))
			{
				Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", strproductID));
				if (curIAPMgr != null)
				{
					curIAPMgr.OnSucceededBuyItem();
				}else {
					//keep it
				}
			}	else {
				Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", strproductID));
			}
			AnalyticsMgr.EventUseCash(strItemSKU, pricelocal, strcurrencycode, strreceipt, strsignature);
		} else { 
			Debug.Log(String.Format("ProcessPurchase: FAIL. UnvalidPurchase: '{0}'", strproductID));
		}
		
		// Complete tells the store the transaction is finished, so it will not be delivered again,
		// even when nothing was granted.
		return PurchaseProcessingResult.Complete;
		
	}
	
	
	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason){
		Debug.Log ("UnityIAP OnPurchaseFailed: " +product.definition.storeSpecificId + " : " + reason.ToString());
		// Receipt flags are checked again so non-consumables stay in step after a failed attempt.
		CheckNonConsum();
		if (curIAPMgr != null)
		{
			curIAPMgr.OnFailedBuyItem();
		}else {
			//keep it.
		}
	}
	
}
