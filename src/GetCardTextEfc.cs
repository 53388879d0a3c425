/*
 * Shows a "new" label for a time after each SetNewText call, with overlapping calls sharing one
 * display. Only the first pending call scales it in, and only the last timer to expire scales it
 * out and hides it.
 */
using UnityEngine;
using System.Collections;

public class GetCardTextEfc : MonoBehaviour {

    public GameObject goNew;

    public TweenScale twsNew;
    public UILabel lblNew;

    protected int iCount = 0;

    public void SetNewText(string strtext, float ftime)
    {
        iCount++;

        lblNew.text = strtext; 

        StartCoroutine(ShowNewText(ftime));
    }

    protected IEnumerator ShowNewText(float ftime)
    {
        if (iCount == 1)
        {
            goNew.SetActive(true);

            twsNew.PlayForward();
        }

        yield return new WaitForSeconds(ftime);

        iCount--;

        if (iCount < 1)
        {
            twsNew.PlayReverse();

            yield return new WaitForSeconds(twsNew.duration);
        }

        // Re-checked because a call made during the scale-out raises iCount and keeps the label
        // shown.
        if (iCount < 1)
        {
            goNew.SetActive(false);
        }
    }
}
