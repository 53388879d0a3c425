/*
 * Extends the number popup with a name label that fades in alongside it. The ShowItem override and
 * the four-argument ShowItemAndSetText restart the name fade. The inherited three-argument
 * ShowItemAndSetText and ShowItemLocalPos leave the name untouched.
 */
using UnityEngine;

public class GetManagementEfc : GetNumerEfc {

    public UILabel lblName;

    public TweenAlpha twaLblName;

    public void SetText(string strtext, string strname)
    {
        lblName.text = strname;

        base.SetText(strtext);
    }

    public override void ShowItem(Vector3 v3worldfrom, Vector3 v3toadd)
    {
        base.ShowItem(v3worldfrom, v3toadd);

        twaLblName.ResetToBeginning();
        twaLblName.PlayForward();
    }

    public void ShowItemAndSetText(Vector3 v3from, Vector3 v3toadd, string strtext, string strname)
    {
        lblName.text = strname;

        base.ShowItemAndSetText(v3from, v3toadd, strtext);

        twaLblName.ResetToBeginning();
        twaLblName.PlayForward();
    }
}
