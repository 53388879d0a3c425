/// <summary>
/// KitchenData TYPE.
/// </summary>
public enum KITCHEN_TYPE
{
	TOOL_TYPE_COUNTER = 4,
}
