using UnityEngine;

/// <summary>
/// Decides whether the next dish is a bonus dish (double reward and I_BonusDia diamonds in
/// CookMgr). Course levels never ask; CookMgr sets BonusCook false for them itself.
/// </summary>
public class BonusCookMgr : MonoBehaviour
{
	// Chance in percent that a dish is a bonus dish
	[Range(0, 100)]
	public int iBonusRate = 10;

	public bool GetIsBonus()
	{
		// The roll lies in [0,100), so a rate of 10 is a 10% chance.
		return Random.Range(0, 100) < iBonusRate;
	}
}
