/// <summary>
/// PlayData.AttendGet: whether today's attendance reward was handed out.
/// </summary>
public enum ATTEND
{
	GET_NOGIVEUSE = 0,	// reward waiting (popup shows)
	GET_NEWUSE = 1,		// reward taken; the next day advances the streak
}
