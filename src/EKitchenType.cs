/// <summary>
/// GetKitchenHaveCount: COOK is the owned IHave value; MAX is the number of kitchen types whose
/// NUM 0 item also counts (5, 8, 11, 13, 15).
/// </summary>
public enum EKitchenType
{
	COOK = 2,
	MAX = 5,
}
