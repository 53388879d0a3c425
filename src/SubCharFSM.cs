/*
 * Controls a cooking helper character. ChangeSkinColor tints the skin and shadow layers, and the
 * pan AudioSource is played and stopped on request. AnimFanStart and AnimFanEnd switch animSelf
 * between idle and cook through ChangeState, which also puts the eyes animator back to idle when
 * leaving cook. Clicking the character fires a touch trigger on the eyes animator.
 */
using UnityEngine; 

public class SubCharFSM : MonoBehaviour
{

	[Header("Character Skin")]
	public SpriteRenderer sprendFace; 
	public SpriteRenderer sprendFaceShadow;
	public SpriteRenderer sprendArmRightBase;
	public SpriteRenderer sprendArmRightShadow;
	public SpriteRenderer sprendArmLeftBase;
	public SpriteRenderer sprendArmLeftShadow;
	public SpriteRenderer sprendLegsBase;

	[Header("Character Customizing")]
	public SpriteRenderer sprendEyes;
	public SpriteRenderer sprendMouth;
	public SpriteRenderer sprendHair;
	public SpriteRenderer sprendAcc;
	public SpriteRenderer sprendBody;
	public SpriteRenderer sprendArmRight;
	public SpriteRenderer sprendArmLeft;
	public SpriteRenderer sprendLegs;
	public SpriteRenderer sprendKit;

	[Header("Character Animation")]
	public RectTransform trfSelf;
	public Animator animSelf;
	public Animator animEyes;

	public AudioSource asCharacterPan;

	#region ENUM
	public enum eEyesState:int
	{ idle = 0 , boost , finish}
	public enum eSubCharState:int
	{ idle = 0 , cook}
	#endregion

	// OBJECT
	#region OBJECT
	protected eSubCharState charState;
	/// <summary>
	/// True while the cook state is active; lets AnimFanStart and AnimFanEnd ignore repeated calls.
	/// </summary>
	protected bool bAnimFan;
	#endregion

	#region FUNCTION   
	public void SetModuleAll(string strpath)
	{ }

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

	public void StopSoundAll()
	{
		if(asCharacterPan.isPlaying)
			asCharacterPan.Stop();
	}

	public void StopSoundExcKnife()
	{
		if(asCharacterPan.isPlaying)
			asCharacterPan.Stop();
	}


	public void PlaySoundPan()
	{
		// Does nothing without a clip or while the clip is playing, so calling it every frame does
		// not restart the sound.
		if(asCharacterPan.clip==null || asCharacterPan.isPlaying)
		return;

		asCharacterPan.Play();
	}

	public void StopSoundPan()
	{
		if(asCharacterPan.isPlaying)
			asCharacterPan.Stop();
	}



	/// <summary>
	/// Unity sends OnMouseDown only when the object has a collider.
	/// </summary>
	void OnMouseDown()
	{
		animEyes.SetTrigger("trgTouch");
	}

	public void AnimFanStart()
	{
		if(bAnimFan)
			return;
		
		ChangeState(eSubCharState.cook,false);
	}

	public void AnimFanEnd()
	{
		if(!bAnimFan)
			return;
		
		ChangeState(eSubCharState.idle,false);
	}

	protected void ChangeState(eSubCharState state , bool bbooster)
	{
		// The no-change test reads the animator's current iState, not charState.
		bool bNotChange = animSelf.GetInteger("iState").Equals((int)state);

		if(bNotChange)
			return;
 
		charState = state; 
		if(!bNotChange)
		{
			switch(state)
			{
				case eSubCharState.idle:
				bAnimFan = false;
				// Leaving cook puts the eyes back to idle; entering cook leaves the eyes state
				// untouched.
				animEyes.SetInteger("iState",(int)eEyesState.idle);
				break;
				case eSubCharState.cook:
				bAnimFan = true;
				break;

			}
			animSelf.SetInteger("iState",(int)state);
		}
		// Clearing the touch triggers stops a tap registered before the change from playing
		// afterwards.
		animEyes.ResetTrigger("trgTouch");
		animSelf.ResetTrigger("trgTouch");
	}
	
	#endregion
}
