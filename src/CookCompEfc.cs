/*
 * Shows a cooking-completion popup. PlayEffect writes the level and localized food name, then
 * loads the food sprite from a path built from the step and name. It then reveals the image and
 * restarts its slide tween.
 */
using UnityEngine;

public class CookCompEfc : MonoBehaviour {

    public GameObject goFoodImg;
    public GameObject goBonus;
    public GameObject goLevel;

    public UI2DSprite ui2dFoodImg;

    public UILabel lblFoodName;
    public UILabel lblEfcLevel;

    public UITable tblEfcLevel;

    public TweenPosition twpFoodImg;

    void Awake()
    {
        goFoodImg.SetActive(false);
        goBonus.SetActive(false);
        goLevel.SetActive(true);
    }

    public void PlayEffect(int ilevel, int istep, string strpath, string strname)
    {
        lblEfcLevel.text = ilevel.ToString();
        // Requests a table re-layout because the level label's width may have changed.
        tblEfcLevel.repositionNow = true;

        lblFoodName.text = LocalizationText.GetText(strname);

        ui2dFoodImg.sprite2D = Resources.Load<Sprite>(Singleton<StringCombineMgr>.Instance.CombineFoodPath(istep, strpath));

        goFoodImg.SetActive(true);
        twpFoodImg.ResetToBeginning();
        twpFoodImg.PlayForward();
    }
}
