/*
 * Animates a floating value popup: it sets the label, places the popup, then restarts its move and
 * fade tweens together. World-space variants convert the start to local space and move by a
 * relative offset. Local variants take both ends directly. bIcon and bBackImage turn on the icon
 * fade and the back-image scale and fade.
 */
using UnityEngine;

public class GetNumerEfc : MonoBehaviour {

    public bool bIcon = true;
    public bool bBackImage = false;

    public Transform trfSelf;

    public UITable tblSelf;

    public UILabel lblSelf;

    public TweenPosition twpSelf;
    public TweenAlpha twaIcon;
    public TweenAlpha twaLbl;

    public TweenAlpha twaBackImage;
    public TweenScale twsBackImage;

    public virtual void SetText(string strtext)
    {
        lblSelf.text = strtext;
        tblSelf.repositionNow = true;
    }

    public virtual void ShowItem(Vector3 v3worldfrom, Vector3 v3toadd)
    {
        trfSelf.position = v3worldfrom;

        // The world placement is read back as local space: a start landing at local (100, 50, 0)
        // with v3toadd (0, 80, 0) ends at (100, 130, 0).
        twpSelf.from = trfSelf.localPosition;
        twpSelf.to = trfSelf.localPosition + v3toadd;

        twpSelf.ResetToBeginning();
        twaLbl.ResetToBeginning();

        twpSelf.PlayForward();
        twaLbl.PlayForward();

        if (bIcon)
        {
            twaIcon.ResetToBeginning();
            twaIcon.PlayForward();
        }

        if (bBackImage)
        {
            twsBackImage.ResetToBeginning();
            twsBackImage.PlayForward();

            twaBackImage.ResetToBeginning();
            twaBackImage.PlayForward();
        }
    }

    /// <summary>
    /// No table re-layout here, as the text is unchanged.
    /// </summary>
    public virtual void ShowItemLocalPos(Vector3 v3localfrom, Vector3 v3localto)
    {
        trfSelf.localPosition = v3localfrom;

        twpSelf.from = v3localfrom;
        twpSelf.to = v3localto;

        twpSelf.ResetToBeginning();
        twaLbl.ResetToBeginning();

        twpSelf.PlayForward();
        twaLbl.PlayForward();

        if (bIcon)
        {
            twaIcon.ResetToBeginning();
            twaIcon.PlayForward();
        }

        if (bBackImage)
        {
            twsBackImage.ResetToBeginning();
            twsBackImage.PlayForward();

            twaBackImage.ResetToBeginning();
            twaBackImage.PlayForward();
        }
    }

    public virtual void ShowItemAndSetText(Vector3 v3from, Vector3 v3toadd, string strtext)
    {
        lblSelf.text = strtext;

        trfSelf.position = v3from;

        twpSelf.from = trfSelf.localPosition;
        twpSelf.to = trfSelf.localPosition + v3toadd;

        twpSelf.ResetToBeginning();
        twaLbl.ResetToBeginning();

        twpSelf.PlayForward();
        twaLbl.PlayForward();

        if (bIcon)
        {
            twaIcon.ResetToBeginning();
            twaIcon.PlayForward();

            // In the text variants the table re-lays only when the icon is shown; SetText always
            // re-lays it.
            tblSelf.repositionNow = true;
        }

        if (bBackImage)
        {
            twsBackImage.ResetToBeginning();
            twsBackImage.PlayForward();

            twaBackImage.ResetToBeginning();
            twaBackImage.PlayForward();
        }
    }

    public virtual void ShowItemAndSetTextLocalPos(Vector3 v3localfrom, Vector3 v3localto, string strtext)
    {
        lblSelf.text = strtext;

        trfSelf.localPosition = v3localfrom;

        twpSelf.from = v3localfrom;
        twpSelf.to = v3localto;

        twpSelf.ResetToBeginning();
        twaLbl.ResetToBeginning();

        twpSelf.PlayForward();
        twaLbl.PlayForward();

        if (bIcon)
        {
            twaIcon.ResetToBeginning();
            twaIcon.PlayForward();

            tblSelf.repositionNow = true;
        }

        if (bBackImage)
        {
            twsBackImage.ResetToBeginning();
            twsBackImage.PlayForward();

            twaBackImage.ResetToBeginning();
            twaBackImage.PlayForward();
        }
    }

    /// <summary>
    /// Destroy removes the whole popup; DisableSelf leaves it in the scene, inactive.
    /// </summary>
    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    public void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
