/// <summary>
/// Card list position checked whenever prestige is gained (passed as int, hence a const).
/// </summary>
public static class E_CARDCOND
{
	public const int PRESTUGIO = 5;
}
