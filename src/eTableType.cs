/// <summary>
/// Card list positions checked by CookMgr: Food after a bonus dish, Level and Card after a cook
/// level-up.
/// </summary>
public enum eTableType
{
	Food = 1,
	Level = 2,
	Card = 3,
}
