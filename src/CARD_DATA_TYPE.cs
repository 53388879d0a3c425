/// <summary>
/// STATUS: card kind reported to analytics (CardMgr.Index_Achieve). COSTUME: card list position
/// checked after a costume is gained.
/// </summary>
public enum CARD_DATA_TYPE
{
	STATUS = CardMgr.Index_Achieve,
	COSTUME = 7,
}
