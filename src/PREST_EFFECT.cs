/// <summary>
/// SubType of the PREST effect type; index into Global.AR_EfcPrestige.
/// </summary>
public enum PREST_EFFECT
{
	PREST_GAINED = 0,
	PREST_PRICE = 1,
}
