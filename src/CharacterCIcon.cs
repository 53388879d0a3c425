/*
 * Assembles a layered character portrait from sprite resources and tints its skin. SetModuleAll
 * loads hair, eyes, mouth, a multi-sprite body sheet, the accessory and the kit. It matches
 * body-sheet sprites to renderers by name and sizes each renderer to its sprite. It then places
 * hair, body and accessory by adding a pivot correction to fixed base offsets. ChangeSkinColor
 * only recolours the skin base and shadow layers. Awake must cache the hair, body and accessory
 * transforms before SetModuleAll positions them.
 */
using UnityEngine;

public class CharacterCIcon : MonoBehaviour {

    protected const string EYES_OPEN = "open";
    protected const string EYES_CLOSE = "close";

    public UI2DSprite sprendFace;
    public UI2DSprite sprendFaceShadow;
    public UI2DSprite sprendArmRightBase;
    public UI2DSprite sprendArmRightShadow;
    public UI2DSprite sprendArmLeftBase;
    public UI2DSprite sprendArmLeftShadow;
    public UI2DSprite sprendLegsBase;

    public UI2DSprite sprendEyes;
    public UI2DSprite sprendMouth;
    public UI2DSprite sprendHair;
    public UI2DSprite sprendAcc;
    public UI2DSprite sprendBody;
    public UI2DSprite sprendArmRight;
    public UI2DSprite sprendArmLeft;
    public UI2DSprite sprendLegs;

    public UI2DSprite sprendKit;

    /// <summary>
    /// Cached in Awake from the hair, body and accessory renderers; SetModuleAll writes their local
    /// positions.
    /// </summary>
    protected Transform    trfHair;
    protected Transform    trfBody;
    protected Transform    trfAcc;

    /// <summary>
    /// Local offset for the hair when its sprite pivot sits at the sprite's centre; SetModuleAll
    /// adds the pivot correction on top.
    /// </summary>
    protected float fBaseHairX  = -0.386173f;
    protected float fBaseHairY  = 13.244114f;

    protected float fBaseBodyX  = 0.0f;
    protected float fBaseBodyY  = 0.0f;

    protected float fBaseAccX   = 0.0f;
    protected float fBaseAccY   = 45.4166f;

	// Use this for initialization
	void Awake () {
        trfHair = sprendHair.GetComponent<Transform>();
        trfBody = sprendBody.GetComponent<Transform>();
        trfAcc = sprendAcc.GetComponent<Transform>();
	}

    /// <summary>
    /// arpath must hold at least six Resources paths, read as 0 hair, 1 eyes, 2 mouth, 3 body
    /// sheet, 4 accessory, 5 kit; a shorter array throws IndexOutOfRangeException.
    /// </summary>
    public void SetModuleAll(string[] arpath)
    {
        sprendHair.sprite2D = Resources.Load<Sprite>(arpath[0]);

        sprendEyes.sprite2D = Resources.Load<Sprite>(arpath[1]);

        sprendMouth.sprite2D = Resources.Load<Sprite>(arpath[2]);

        // LoadAll returns every sprite under this path, so one sheet feeds several renderers.
        // Sprites named outside the switch are ignored. A renderer whose name is absent keeps its
        // previous sprite.
        Sprite[] arBody = Resources.LoadAll <Sprite>(arpath[3]);

        for (int i = 0; i < arBody.Length; i++)
        {
            switch (arBody[i].name)
            {
                case "body":
                    sprendBody.sprite2D = arBody[i];
                    break;

                case "legs":
                    sprendLegs.sprite2D = arBody[i];
                    break;

                // One arm sprite is shared by both arms, as are the arm base and arm shadow
                // sprites below.
                case "arm":
                    sprendArmRight.sprite2D = arBody[i];
                    sprendArmLeft.sprite2D = arBody[i];
                    break;

                case "face":
                    sprendFace.sprite2D = arBody[i];
                    break;

                case "facedark":
                    sprendFaceShadow.sprite2D = arBody[i];
                    break;

                case "armbase":
                    sprendArmLeftBase.sprite2D = arBody[i];
                    sprendArmRightBase.sprite2D = arBody[i];
                    break;

                case "armdark":
                    sprendArmLeftShadow.sprite2D = arBody[i];
                    sprendArmRightShadow.sprite2D = arBody[i];
                    break;

                case "legsbase":
                    sprendLegsBase.sprite2D = arBody[i];
                    break;
            }
        }
        
        sprendAcc.sprite2D = Resources.Load<Sprite>(arpath[4]);

        sprendKit.sprite2D = Resources.Load<Sprite>(arpath[5]);

        sprendEyes.MakePixelPerfect();
        sprendMouth.MakePixelPerfect();
        sprendLegs.MakePixelPerfect();
        sprendArmRight.MakePixelPerfect();
        sprendArmLeft.MakePixelPerfect();
        sprendKit.MakePixelPerfect();

        sprendHair.MakePixelPerfect();
        // Shifts the sprite as if its pivot were at its centre: half the width minus pivot x. For
        // example, width 60 with pivot.x 0 adds 30, giving x = 29.613827, while a centred pivot
        // adds nothing. Hair must have loaded, since a null sprite2D makes this rect read throw.
        float fhx = fBaseHairX + (sprendHair.sprite2D.rect.width / 2.0f - sprendHair.sprite2D.pivot.x);
        float fhy = fBaseHairY + (sprendHair.sprite2D.rect.height / 2.0f - sprendHair.sprite2D.pivot.y);
        trfHair.localPosition = new Vector3(fhx, fhy, 0.0f);


        sprendBody.MakePixelPerfect();
        float fbx = fBaseBodyX + (sprendBody.sprite2D.rect.width / 2.0f - sprendBody.sprite2D.pivot.x);
        float fby = fBaseBodyY + (sprendBody.sprite2D.rect.height / 2.0f - sprendBody.sprite2D.pivot.y);
        trfBody.localPosition = new Vector3(fbx, fby, 0.0f);

        
        sprendAcc.MakePixelPerfect();
        float fax = fBaseAccX + (sprendAcc.sprite2D.rect.width / 2.0f - sprendAcc.sprite2D.pivot.x);
        float fay = fBaseAccY + (sprendAcc.sprite2D.rect.height / 2.0f - sprendAcc.sprite2D.pivot.y);
        trfAcc.localPosition = new Vector3(fax, fay, 0.0f);
    }

    /// <summary>
    /// Skin goes to the face, both arm bases and the legs base, and shadow goes to the face and arm
    /// shadows; the legs have no shadow layer.
    /// </summary>
    public void ChangeSkinColor(Color skin, Color shadow)
    {
        sprendFace.color = skin;
        sprendFaceShadow.color = shadow;
        sprendArmLeftBase.color = skin;
        sprendArmLeftShadow.color = shadow;
        sprendArmRightBase.color = skin;
        sprendArmRightShadow.color = shadow;
        sprendLegsBase.color = skin;
    }
}
