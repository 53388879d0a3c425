/// <summary>
/// Drink index in UseTimeMgr; the auto-tap drink shares its icon with the auto-tap skill.
/// </summary>
public enum DrinkAppInfo
{
	DrinkCombo = DrinkMgr.I_AUTOTAP,
}
