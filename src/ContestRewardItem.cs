/*
 * Fills one reward slot in one of four modes: a diamond count, a text value, an atlas sprite
 * fitted to a fixed box, or a pair of skin colours. Each setter turns on only its own children, so
 * the last call decides what shows. SetItemCount can follow any of them to add a count label.
 */
using UnityEngine;

public class ContestRewardItem : MonoBehaviour {

    [SerializeField]
    private GameObject  goDia;
    [SerializeField]
    private GameObject  goPrs;

    [SerializeField]
    private UISprite imgSelf;

    [SerializeField]
    private UISprite imgSkin;
    [SerializeField]
    private UISprite imgSkinShadow;

    [SerializeField]
    private UILabel lblCount;

    /// <summary>
    /// Box the atlas sprite must fit; Awake replaces these defaults with imgSelf's size as laid out
    /// in the scene.
    /// </summary>
    protected int iWidth = 128;
    protected int iHeight = 128;

    // Use this for initialization
    void Awake()
    {
        iWidth = imgSelf.width;
        iHeight = imgSelf.height;
    }

    public void SetItemDia(ulong icnt)
    {
        goDia.SetActive(true);
        goPrs.SetActive(false);
        imgSelf.gameObject.SetActive(false);
        imgSkin.gameObject.SetActive(false);

        lblCount.gameObject.SetActive(true);
        lblCount.text = icnt.ToString();
    }

    public void SetItemPrs(string strprs)
    {
        goDia.SetActive(false);
        goPrs.SetActive(true);
        imgSelf.gameObject.SetActive(false);
        imgSkin.gameObject.SetActive(false);

        lblCount.gameObject.SetActive(true);
        lblCount.text = strprs;
    }

    public void SetItemInfo(UIAtlas atlas, string path)
    {
        goDia.SetActive(false);
        goPrs.SetActive(false);
        imgSelf.gameObject.SetActive(true);
        imgSkin.gameObject.SetActive(false);

        lblCount.gameObject.SetActive(false);

        imgSelf.atlas = atlas;
        imgSelf.spriteName = path;
        imgSelf.MakePixelPerfect();

        // Oversized sprites shrink by the smaller of the two ratios, keeping their aspect: 256x128
        // in a 128x128 box gives ratios 0.5 and 1.0, so the result is 128x64. The "none" sprite is
        // always set to the exact box size instead, whether larger or smaller.
        if (imgSelf.width > iWidth || imgSelf.height > iHeight)
        {
            if (path.Equals("none") != true)
            {
                float fratiow = (float)iWidth / (float)imgSelf.width;
                float fratioh = (float)iHeight / (float)imgSelf.height;

                if (fratiow < fratioh)
                {
                    imgSelf.width = (int)(imgSelf.width * (fratiow));
                    imgSelf.height = (int)(imgSelf.height * (fratiow));
                }
                else
                {
                    imgSelf.width = (int)(imgSelf.width * (fratioh));
                    imgSelf.height = (int)(imgSelf.height * (fratioh));
                }
            }
            else
            {
                imgSelf.width = iWidth;
                imgSelf.height = iHeight;
            }
        }
        else
        {
            if (path.Equals("none"))
            {
                imgSelf.width = iWidth;
                imgSelf.height = iHeight;
            }
        }
    }

    public void SetItemInfo(Color skin, Color skinshadow)
    {
        goDia.SetActive(false);
        goPrs.SetActive(false);
        imgSelf.gameObject.SetActive(false);
        imgSkin.gameObject.SetActive(true);

        lblCount.gameObject.SetActive(false);

        imgSkin.color = skin;
        imgSkinShadow.color = skinshadow;
    }

    public void SetItemCount(string strcount)
    {
        lblCount.gameObject.SetActive(true);
        lblCount.text = strcount;
    }
}
