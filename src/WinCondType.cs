/// <summary>
/// Card list position checked after a new restaurant opens.
/// </summary>
public enum WinCondType
{
	NEWRESTAURANT = 8,
}
