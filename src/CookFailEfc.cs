/*
 * Hides the food image on wake, then on each PlayEffect shows it and restarts its position and
 * rotation tweens together from the start.
 */
using UnityEngine;

public class CookFailEfc : MonoBehaviour {

    public GameObject goFoodImg;

    public TweenPosition twpFoodImg;
    public TweenRotation twrFoodImg;

    void Awake()
    {
        goFoodImg.SetActive(false);
    }

    public void PlayEffect()
    {
        goFoodImg.SetActive(true);
        twpFoodImg.ResetToBeginning();
        twrFoodImg.ResetToBeginning();
        twpFoodImg.PlayForward();
        twrFoodImg.PlayForward();
    }
}
