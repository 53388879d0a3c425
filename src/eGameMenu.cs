/// <summary>
/// UIGame.SetMenuBadge index.
/// </summary>
public enum eGameMenu
{
	Prestige = 4,
}
