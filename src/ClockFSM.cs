/*
 * Shows one of four clock-face sprites for a DateTime, and clears the sprite when step is below 1.
 */
using System;
using UnityEngine;

public class ClockFSM : MonoBehaviour {

	#region VARIABLE
	public Sprite[] arSprClock;
	public SpriteRenderer sprendClock;
	#endregion

	#region FUNCTION
	public void SetTimeImage(DateTime curtime , int step)
	{
		if(step<1)
		{
			sprendClock.sprite = null;
		}


		else if(curtime.Hour>=0 && curtime.Hour <3 || curtime.Hour>=12 && curtime.Hour <15)
		{
			sprendClock.sprite = arSprClock[0];
		}
		else if(curtime.Hour>=3 && curtime.Hour <6 || curtime.Hour>=15 && curtime.Hour <18)
		{
			sprendClock.sprite = arSprClock[1];
		}
		else if(curtime.Hour>=6 && curtime.Hour <9 || curtime.Hour>=18 && curtime.Hour <21)
		{
			sprendClock.sprite = arSprClock[2];
		}
		else
		{
			sprendClock.sprite = arSprClock[3];
		}

	}
    #endregion
}
