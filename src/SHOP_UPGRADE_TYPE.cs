/// <summary>
/// Position in shopUpgradeDataList.
/// </summary>
public enum SHOP_UPGRADE_TYPE
{
	CASHBOX_LV = 0,		// ShopUpgradeData ID 1
}
