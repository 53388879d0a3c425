/*
 * Drives a customizable character portrait built from UI sprite widgets. SetModule and
 * SetModuleAll load part sprites from Resources by path, size each widget with MakePixelPerfect,
 * and shift the hair, body, accessory and tool holders so each sprite's centre, not its pivot,
 * lands on a fixed base point. ChangeSkinColor tints the skin layers apart from the customization
 * parts. Separately, Update counts down a random 10–15 second interval and then calls
 * ChangeRandState, which alternates two Animator triggers on animSelf.
 */
using UnityEngine;

public class CharacterUIFSM : MonoBehaviour
{
	#region VARIABLE
	/// <summary>
	/// Bounds in seconds for the random idle-animation interval; the float form of Random.Range can
	/// return either bound.
	/// </summary>
	protected const float F_RandTimeMin = 10f;
	protected const float F_RandTimeMax = 15f;
	/// <summary>
	/// Highest value iRandState reaches before it wraps to 0, so there are two alternating states,
	/// 0 and 1.
	/// </summary>
	protected const int I_RandStateMax = 1;

	[SerializeField , Header("Character Skin")] protected UISprite sprendBodyBase; 
	[SerializeField] protected UISprite sprendFace; 
	[SerializeField] protected UISprite sprendFaceShadow;
	[SerializeField] protected UISprite sprendArmRightBase; 
	[SerializeField] protected UISprite sprendArmRightShadow; 
	[SerializeField] protected UISprite sprendArmLeftBase; 
	[SerializeField] protected UISprite sprendArmLeftShadow; 
	[SerializeField] protected UISprite sprendLegsBase; 

	[SerializeField , Header("Character Change")]protected UISprite sprendEyesClose; 
	[SerializeField] protected UISprite sprendEyesCute;

	[Header("Character Customizing")]
	[SerializeField] protected UI2DSprite sprendEyes; 
	[SerializeField] protected UI2DSprite sprendMouth; 
	[SerializeField] protected UI2DSprite sprendHair; 
	[SerializeField] protected UI2DSprite sprendAcc; 
	[SerializeField] protected UI2DSprite sprendBody; 
	[SerializeField] protected UI2DSprite sprendArmRight; 
	[SerializeField] protected UI2DSprite sprendArmLeft; 
	[SerializeField] protected UI2DSprite sprendLegs; 
	[SerializeField] protected UI2DSprite sprendKit; 
	[SerializeField] protected Animator animSelf;

	/// <summary>
	/// Local-position anchors for the hair holder; the loaded sprite's centre-to-pivot offset is
	/// added to them.
	/// </summary>
	protected float fBaseHairX = 0.613827f;
	protected float fBaseHairY = 13.244114f;

	/// <summary>
	/// Seconds since the last random switch; it is compared with fRandTime, the current target
	/// interval.
	/// </summary>
	protected float fRandTick;
	protected float fRandTime;
	protected int iRandState;

	[SerializeField]protected Transform trfHair;

	[SerializeField]protected Transform trfBody;
	/// <summary>
	/// These are not assigned here, so they stay 0 and the body holder's position is just the
	/// sprite's centre-to-pivot offset.
	/// </summary>
	protected float fBaseBodyX;
	protected float fBaseBodyY;

	[SerializeField]protected Transform trfAcc;
	protected float fBaseAccY = 45.4166f;
	protected float fBaseAccX;

	[SerializeField]protected Transform trfTool;
	protected float fBaseToolX = 31f;
	protected float fBaseToolY = 8f;

	#endregion

	#region FUNCTION
	void Awake()
	{
		// Picks the first interval before any Update runs, so the first switch comes 10–15 s after
		// the object wakes.
		fRandTime = UnityEngine.Random.Range(F_RandTimeMin,F_RandTimeMax);
	}

	// Update is called once per frame
	void Update ()
	{
		fRandTick += Time.deltaTime;
		if(fRandTick>=fRandTime)
		{
			// Resetting to zero rather than subtracting drops any overshoot: a tick of 12.03
			// against a 12 s target starts the next interval at 0, not 0.03.
			fRandTick = 0f;
			fRandTime = UnityEngine.Random.Range(F_RandTimeMin,F_RandTimeMax); 
			ChangeRandState();
		}
	}

	///# Hair = 0 / Eyes = 1 / Mouth = 2 / Body = 3 / Acc = 4 / Tool = 5
	public void SetModule(int type , string path)
	{  
		// type is compared against Global.eCUSTOMCHAR values cast to int; a value that matches no
		// case leaves the character unchanged.
		switch(type)
		{
			case (int)Global.eCUSTOMCHAR.Hair :
			sprendHair.sprite2D = Resources.Load<Sprite>(path);
			sprendHair.MakePixelPerfect();
			// Moves the holder so the sprite's centre sits at the base point whatever its pivot: a
			// 40×20 sprite with pivot (10,5) pixels gives x = 0.613827 + (20 − 10) = 10.613827 and
			// y = 13.244114 + (10 − 5) = 18.244114.
			float fhairx = fBaseHairX+(sprendHair.sprite2D.rect.width/2f-sprendHair.sprite2D.pivot.x); 
			float fhairy = fBaseHairY+(sprendHair.sprite2D.rect.height/2f-sprendHair.sprite2D.pivot.y);
			trfHair.localPosition = new Vector3(fhairx,fhairy,0f);
			break;
			case (int)Global.eCUSTOMCHAR.Eyes :
			sprendEyes.sprite2D = Resources.Load<Sprite>(path);
			sprendEyes.MakePixelPerfect();
			break;
			case (int)Global.eCUSTOMCHAR.Mouth :
			sprendMouth.sprite2D = Resources.Load<Sprite>(path);
			sprendMouth.MakePixelPerfect();
			break;
			case (int)Global.eCUSTOMCHAR.Body :

			// The body path names a multi-sprite asset. LoadAll returns every sprite in it and
			// each is routed by name, so names other than "body", "legs" and "arm" are ignored,
			// and a path with no sprites leaves all three parts unchanged.
			Sprite[] arSprData = Resources.LoadAll<Sprite>(path);

			for(int i=0; i<arSprData.Length; i++)
			{

				switch(arSprData[i].name)
				{
					case "body" :
					sprendBody.sprite2D = arSprData[i];
					sprendBody.MakePixelPerfect();
					float fbodyx = fBaseBodyX+(sprendBody.sprite2D.rect.width/2f-sprendBody.sprite2D.pivot.x); 
					float fbodyy = fBaseBodyY+(sprendBody.sprite2D.rect.height/2f-sprendBody.sprite2D.pivot.y);
					trfBody.localPosition = new Vector3(fbodyx,fbodyy,0f);
				break;

					case "legs" :
					sprendLegs.sprite2D = arSprData[i];
					sprendLegs.MakePixelPerfect();
				break;

					// A single "arm" sprite is given to both the right and the left arm widget.
					case "arm" :
					sprendArmRight.sprite2D = arSprData[i];
					sprendArmLeft.sprite2D = arSprData[i];
					sprendArmRight.MakePixelPerfect();
					sprendArmLeft.MakePixelPerfect();

					break;
				}
			}
			break;
			case (int)Global.eCUSTOMCHAR.Acc :
			sprendAcc.sprite2D = Resources.Load<Sprite>(path);
			sprendAcc.MakePixelPerfect();
			float faccx = fBaseAccX+(sprendAcc.sprite2D.rect.width/2f-sprendAcc.sprite2D.pivot.x); 
			float faccy = fBaseAccY+(sprendAcc.sprite2D.rect.height/2f-sprendAcc.sprite2D.pivot.y);
			trfAcc.localPosition = new Vector3(faccx,faccy,0f);
			break;
			case (int)Global.eCUSTOMCHAR.Tools :
			sprendKit.sprite2D = Resources.Load<Sprite>(path);
			sprendKit.MakePixelPerfect();
			float ftoolx = fBaseToolX+(sprendKit.sprite2D.rect.width/2f-sprendKit.sprite2D.pivot.x); 
			float ftooly = fBaseToolY+(sprendKit.sprite2D.rect.height/2f-sprendKit.sprite2D.pivot.y);
			trfTool.localPosition = new Vector3(ftoolx,ftooly,0f);
			break;
		}
	}
	/// <summary>
	/// arpath must hold at least six paths in SetModule order: 0 hair, 1 eyes, 2 mouth, 3 body
	/// sheet, 4 accessory, 5 tool. All sprites are assigned first. Then each widget is made
	/// pixel-perfect, and the hair, body, accessory and tool holders are placed with the same
	/// centre-to-pivot offset SetModule uses.
	/// </summary>
	public void SetModuleAll(string[] arpath)
	{  
		sprendHair.sprite2D = Resources.Load<Sprite>(arpath[0]);
		sprendEyes.sprite2D = Resources.Load<Sprite>(arpath[1]);
		sprendMouth.sprite2D = Resources.Load<Sprite>(arpath[2]);

		Sprite[] arSprData = Resources.LoadAll<Sprite>(arpath[3]);

		for(int i=0; i<arSprData.Length; i++)
		{

			switch(arSprData[i].name)
			{
				case "body" :
				sprendBody.sprite2D = arSprData[i];
				break;

				case "legs" :
				sprendLegs.sprite2D = arSprData[i];
				break;

				case "arm" :
				sprendArmRight.sprite2D = arSprData[i];
				sprendArmLeft.sprite2D = arSprData[i];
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

		sprendHair.MakePixelPerfect();
		float fhairx = fBaseHairX+(sprendHair.sprite2D.rect.width/2f-sprendHair.sprite2D.pivot.x); 
		float fhairy = fBaseHairY+(sprendHair.sprite2D.rect.height/2f-sprendHair.sprite2D.pivot.y);
		trfHair.localPosition = new Vector3(fhairx,fhairy,0f);

		// Uses whatever sprendBody currently holds, so if the sheet at arpath[3] had no "body"
		// sprite, the previous body sprite is the one repositioned.
		sprendBody.MakePixelPerfect();
		float fbodyx = fBaseBodyX+(sprendBody.sprite2D.rect.width/2f-sprendBody.sprite2D.pivot.x); 
		float fbodyy = fBaseBodyY+(sprendBody.sprite2D.rect.height/2f-sprendBody.sprite2D.pivot.y);
		trfBody.localPosition = new Vector3(fbodyx,fbodyy,0f);

		sprendAcc.MakePixelPerfect();
		float faccx = fBaseAccX+(sprendAcc.sprite2D.rect.width/2f-sprendAcc.sprite2D.pivot.x); 
		float faccy = fBaseAccY+(sprendAcc.sprite2D.rect.height/2f-sprendAcc.sprite2D.pivot.y);
		trfAcc.localPosition = new Vector3(faccx,faccy,0f);

		sprendKit.MakePixelPerfect();
		float ftoolx = fBaseToolX+(sprendKit.sprite2D.rect.width/2f-sprendKit.sprite2D.pivot.x); 
		float ftooly = fBaseToolY+(sprendKit.sprite2D.rect.height/2f-sprendKit.sprite2D.pivot.y);
		trfTool.localPosition = new Vector3(ftoolx,ftooly,0f);
	}

	/// <summary>
	/// Base skin layers take skinColor and their shadow overlays take shadowColor; sprendBodyBase
	/// and the customization sprites keep their colours.
	/// </summary>
	public void ChangeSkinColor(Color skinColor , Color shadowColor)
	{
		sprendFace.color = skinColor;
		sprendFaceShadow.color= shadowColor;
		sprendArmLeftBase.color = skinColor;
		sprendArmLeftShadow.color = shadowColor;
		sprendArmRightBase.color= skinColor;
		sprendArmRightShadow.color = shadowColor;
		sprendLegsBase.color= skinColor;
	}

	/// <summary>
	/// Changes the state of the rand.
	/// </summary>
	public void ChangeRandState()
	{
		// Trace: state 0 fires trgRand1 and becomes 1; the next call fires trgRand2, steps to 2,
		// exceeds I_RandStateMax and wraps to 0. Resetting the other trigger stops an unconsumed
		// one from firing after the new one.
		switch(iRandState)
		{
			case 0 :
			animSelf.SetTrigger("trgRand1");
			animSelf.ResetTrigger("trgRand2");
			break;
			case 1 :
			animSelf.SetTrigger("trgRand2");
			animSelf.ResetTrigger("trgRand1");
			break;
		}

		iRandState++;
		if(iRandState>I_RandStateMax)
		{
			iRandState = 0;
		}
	}
	#endregion
}
