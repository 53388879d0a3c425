/*
 * Walks a pet sprite between waypoints set in the inspector. The AutoMovePet coroutine picks a
 * different random point, waits, turns the pet toward it and sets bMove. Update then steps the
 * transform along the segment until both axes pass the target, snaps it there and returns to idle.
 * SetPet loads a named pet's animator controller and its move and action sounds from Resources.
 * ChangeState mirrors idle or move into the Animator's iState integer, and a click plays a touch
 * reaction while the pet is not moving.
 */
using UnityEngine;
using System.Collections;

public class PetFSM : MonoBehaviour 
{
	/// <summary>
	/// Formatted with the pet name, so a pet named "cat" loads from "Pet/cat/petanim".
	/// </summary>
	protected const string PATH_Anim = "Pet/{0}/petanim";
	protected const string PATH_SoundMove = "Pet/{0}/sound_move";
	protected const string PATH_SoundAction = "Pet/{0}/sound_action";

	[SerializeField]protected RectTransform trfSelf;
	[SerializeField]protected SpriteRenderer sprendPet;
	[SerializeField]protected Animator animPet;
	[SerializeField]protected Transform trfAnim;

	[SerializeField]protected AudioSource asPetMove;
	[SerializeField]protected AudioSource asPetAction;

	[SerializeField]protected Vector3[] arV3MovePoint;
	[SerializeField]protected bool bLookRight = true;

	protected bool bActivate;

	protected bool bMove;
	/// <summary>
	/// Fraction of a whole segment covered per second, so any leg takes about 1/0.1 = 10 seconds
	/// whatever its length.
	/// </summary>
	protected float fSpeed = 0.1f;
	protected ePetState petState;

	protected Quaternion qtnLeft;
	protected Quaternion qtnRight;
	protected Quaternion qtnBase;
	protected int iBefPoint;
	protected int iCurPoint;
	/// <summary>
	/// iBefPoint and iCurPoint are the start and target indices of the current leg, and iSelPoint
	/// is the next chosen target. bXInc and bYInc record whether the target is at greater-or-equal
	/// x and y, which picks the comparison that means arrival.
	/// </summary>
	protected int iSelPoint ;
	protected bool bXInc;
	protected bool bYInc;
	#region ENUM
		public enum ePetState : int
		{ idle = 0 , move }
	#endregion

	// Use this for initialization
	void Awake()
	{
		for(int i=0; i<arV3MovePoint.Length; i++)
		{
			// Puts every waypoint at the pet's own depth, so movement stays in one plane and
			// snapping to a waypoint never changes z.
			arV3MovePoint[i].z = trfSelf.localPosition.z; 
		}

		qtnLeft = Quaternion.Euler(0f,0f,0f);
		qtnRight = Quaternion.Euler(0f,180f,0f);

		if(bLookRight)
		{
			qtnBase = qtnRight; 
		}
		else
		{ 
			qtnBase = qtnLeft; 
		} 

		trfAnim.localRotation = qtnBase; 
		// Needs at least one waypoint; the pet starts on point 0.
		trfSelf.localPosition = arV3MovePoint[iCurPoint];
	}

	void Start () 
	{ 
		StartCoroutine(AutoMovePet());
	}


	// Update is called once per frame
	void Update () 
	{
		if(!bMove)
			return;

		// For a segment of (100,0,0) with dt 0.02 s, the pet moves 100 × 0.1 × 0.02 = 0.2 units
		// this frame.
		trfSelf.Translate((arV3MovePoint[iCurPoint]-arV3MovePoint[iBefPoint])*(fSpeed*Time.deltaTime));

		if(bXInc)
		{
			if(trfSelf.localPosition.x>=arV3MovePoint[iCurPoint].x)
			 if(bYInc)
			{
				if(trfSelf.localPosition.y>=arV3MovePoint[iCurPoint].y)
				bMove = false;
			}
			else
			{ 
				if(trfSelf.localPosition.y<=arV3MovePoint[iCurPoint].y)
				bMove = false;
			}
		}
		else 
		{
			if(trfSelf.localPosition.x<=arV3MovePoint[iCurPoint].x)
			if(bYInc)
			{
				if(trfSelf.localPosition.y>=arV3MovePoint[iCurPoint].y)
				bMove = false;
			}
			else
			{ 
				if(trfSelf.localPosition.y<=arV3MovePoint[iCurPoint].y)
				bMove = false;
			}
		}

		if(!bMove)
		{
			// Snapping removes the last frame's overshoot.
			trfSelf.localPosition = arV3MovePoint[iCurPoint];
			ChangeState(ePetState.idle);
			if(asPetMove.clip!=null)
				asPetMove.Stop();
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Pausing mid-leg leaves the pet where it is rather than at the waypoint, sets it idle and
		// stops the move sound.
		if(pauseStatus && petState.Equals(ePetState.move))
		{
			bMove = false;
			ChangeState(ePetState.idle);
			if(asPetMove.clip!=null)
				asPetMove.Stop();
		}
	}

	public void SetPet(bool bactive)
	{
		bActivate = bactive;
	}

	public void SetPet(string petname)
	{
		if(petname!=null)
		{
			bActivate = true;
			animPet.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(string.Format(PATH_Anim,petname));
			if(animPet.runtimeAnimatorController!=null)
			{
				animPet.Rebind();
				// Pushes the stored state into the freshly rebound controller.
				ChangeState(petState);
			}
			asPetMove.clip = Resources.Load<AudioClip>(string.Format(PATH_SoundMove,petname));
			asPetAction.clip = Resources.Load<AudioClip>(string.Format(PATH_SoundAction,petname));
		}
		else
		{
			bActivate = false;
			animPet.runtimeAnimatorController = null;
			asPetMove.clip = null;
			asPetAction.clip = null;
		}
	}
	
	protected IEnumerator AutoMovePet()
	{
		while(true)
		{
			// Draws a new index each frame until it differs from the current point.
			while(iSelPoint.Equals(iCurPoint))
			{
				iSelPoint = Random.Range(0,arV3MovePoint.Length);
				yield return null;
			}

			while(bMove)
			{
				yield return new WaitForSeconds(1f);
			}

			// Half the time the pet turns back to its default facing before the 3–8 second idle
			// wait.
			if(Random.Range(0,2).Equals(1))
			{ trfAnim.localRotation = qtnBase; }

			yield return new WaitForSeconds(Random.Range(3f,8f));

			if(arV3MovePoint[iCurPoint].x<=arV3MovePoint[iSelPoint].x)
			{
				trfAnim.localRotation = qtnRight;
				bXInc = true;
			}
			else
			{
				trfAnim.localRotation = qtnLeft;
				bXInc = false;
			}
			bYInc = arV3MovePoint[iCurPoint].y<=arV3MovePoint[iSelPoint].y;

			iBefPoint = iCurPoint;
			iCurPoint = iSelPoint;
			ChangeState(ePetState.move);
			if(asPetMove!=null && asPetMove.clip!=null)
				asPetMove.Play();
			bMove = true;
		}
	}

	void OnMouseDown()
	{ 
		// Unity sends OnMouseDown only to objects with a collider; taps are ignored until a pet
		// with a controller is set.
		if(!bActivate || animPet.runtimeAnimatorController==null)
			return;

		// Reads the animator's iState rather than petState, and skips the tap while the action
		// clip is still playing so repeated taps do not restart it.
		if(!animPet.GetInteger("iState").Equals((int)ePetState.move) && asPetAction.clip!=null && !asPetAction.isPlaying)
		{
			animPet.SetTrigger("trgTouch");
			asPetAction.Play();
		}
	}

	public void ChangeState(ePetState state)
	{
		if(animPet.runtimeAnimatorController==null || petState.Equals((int)state))
			return;

		petState = state;
		// Clears a pending touch trigger so a tap queued before the state change does not fire in
		// the new state.
		animPet.ResetTrigger("trgTouch");
		animPet.SetInteger("iState",(int)state);
	}
}
