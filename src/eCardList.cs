/// <summary>
/// Card list positions checked by skills: eCard6 after a skill 1 level-up, eCard4 after a skill 4
/// level-up, eCard12 after skill 3 is used.
/// </summary>
public enum eCardList
{
	eCard4 = 4,
	eCard6 = 6,
	eCard12 = 12,
}
