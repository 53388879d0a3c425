/// <summary>
/// UIGame.SetMenuBadge index (same numbers as eGameMenu).
/// </summary>
public enum UIGameMenuType
{
	PRESTIGE = (int)eGameMenu.Prestige,
}
