/// <summary>
/// PrestigeData EfcType; same codes as PASSIVE_EFFECT (GetEfcText shows both).
/// </summary>
public enum PRESTIGE_MODIFY_TYPE
{
	CHEF_TYPE = (int)PASSIVE_EFFECT.CHEF_TYPE,
	MENU_TYPE = (int)PASSIVE_EFFECT.MENU_TYPE,
	PREST_TYPE = (int)PASSIVE_EFFECT.PREST_TYPE,
	STAFF_TYPE = (int)PASSIVE_EFFECT.STAFF_TYPE,
}
