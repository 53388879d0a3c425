using UnityEngine;

/// <summary>
/// Colour and pattern of the kitchen floor or one wall. The colour index is
/// CustomizeData.FloorColor / WallColor into the Global.AR_CLR_* tables; the pattern is the
/// equipped item of kitchen category 13 (floor) or 8 (wall).
/// </summary>
public class WallFloorSetting : MonoBehaviour
{
	public const int TYPE_Floor = 0;
	public const int TYPE_WallLeft = 1;
	public const int TYPE_WallRight = 2;

	// Which surface this is (TYPE_*)
	public int iType;

	public SpriteRenderer sprendColor;
	// Floor and right wall only; the left wall has no background colour table
	public SpriteRenderer sprendColorBG;
	public SpriteRenderer sprendPattern;

	public void ChangeColor(int icolor)
	{
		switch (iType)
		{
			case TYPE_Floor:
				sprendColor.color = Global.AR_CLR_Floor[icolor];
				sprendColorBG.color = Global.AR_CLR_FloorBG[icolor];
				break;
			case TYPE_WallLeft:
				sprendColor.color = Global.AR_CLR_WallLeft[icolor];
				break;
			default:
				sprendColor.color = Global.AR_CLR_WallRight[icolor];
				sprendColorBG.color = Global.AR_CLR_WallRightBG[icolor];
				break;
		}
	}

	/// <summary>
	/// index is the item NUM within the category; the sprite is Resources Tool/{8|13}/{index}.
	/// </summary>
	public void SetPattern(int index)
	{
		sprendPattern.sprite = Resources.Load<Sprite>(Singleton<StringCombineMgr>.Instance.CombineToolPath(iType == TYPE_Floor ? 13 : 8, index));
	}
}
