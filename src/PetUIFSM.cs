/*
 * Moves a UI pet between waypoints, with no sounds, taps or pet loading. AutoMovePet chooses a
 * different random waypoint, pauses 3–4 seconds, turns the pet and sets bMove. Update advances the
 * RectTransform until both axes reach the target, snaps it there and goes idle. ChangeState writes
 * idle or move to the Animator's iState integer.
 */
using UnityEngine;
using System.Collections;

public class PetUIFSM : MonoBehaviour 
{
	[SerializeField]protected RectTransform trfSelf;
	[SerializeField]protected SpriteRenderer sprendPet;
	[SerializeField]protected Animator animPet;
	[SerializeField]protected Transform trfAnim;

	[SerializeField]protected Vector3[] arV3MovePoint;
	[SerializeField]protected bool bLookRight = true;

	protected bool bMove;
	/// <summary>
	/// Each frame moves segment × 0.001 × deltaTime, so a leg lasts about 1/0.001 = 1000 seconds;
	/// on a 100-unit segment at 0.02 s that is 0.002 units a frame.
	/// </summary>
	protected float fSpeed = 0.001f;
	protected ePetState petState;

	protected Quaternion qtnLeft;
	protected Quaternion qtnRight;
	protected Quaternion qtnBase;
	protected int iBefPoint;
	protected int iCurPoint;
	protected int iSelPoint;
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
			// Puts every waypoint at the pet's own depth, so snapping never changes z.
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

		// Scaling the full segment vector makes travel time the same for every segment length.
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
			// Snaps onto the target to remove overshoot before going idle.
			trfSelf.localPosition = arV3MovePoint[iCurPoint];
			ChangeState(ePetState.idle);
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus && petState.Equals(ePetState.move))
		{
			// Pausing mid-leg stops the pet on the spot and sets the animator back to idle.
			bMove = false;
			ChangeState(ePetState.idle);
		}
	}
	
	protected IEnumerator AutoMovePet()
	{
		while(true)
		{
			// Yields a frame between draws until a different index comes up, so the loop moves on
			// only when there are at least two waypoints.
			while(iSelPoint.Equals(iCurPoint))
			{
				iSelPoint = Random.Range(0,arV3MovePoint.Length);
				yield return null;
			}

			while(bMove)
			{
				yield return new WaitForSeconds(1f);
			}
 
			if(Random.Range(0,2).Equals(1))
			{ trfAnim.localRotation = qtnBase; }

			yield return new WaitForSeconds(Random.Range(3f,4f));

			// Equal x counts as rightward, so the pet faces right.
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

			bMove = true;
		}
	}


	public void ChangeState(ePetState state)
	{
		if(animPet.runtimeAnimatorController==null || petState.Equals((int)state))
			return;

		petState = state;
		animPet.ResetTrigger("trgTouch");
		animPet.SetInteger("iState",(int)state);
	}
}
