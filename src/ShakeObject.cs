/*
 * Shakes a transform briefly around a captured pose. DoShake records the current position and
 * rotation and sets the intensity; then each frame Update jitters the object and shrinks the
 * intensity by the decay until it reaches zero, at which point it restores the pose.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour
{
	protected Transform trfSelf;
	
	public float fShakeIntensityBase = 0.1f;
	public float fShakeDecayBase = 0.01f;
	public float fRotateBase = 0.02f;

	protected bool Shaking;
	private float ShakeDecay;
	private float ShakeIntensity;
	private Vector3 OriginalPos;
	private Quaternion OriginalRot;

    void Awake()
	{
		trfSelf = GetComponent<Transform>();
	}

	private void Start()
	{ 
		Shaking = false;
    }

    private void Update()
	{ 
		if (Shaking)
		{
            if (ShakeIntensity > 0)
            {
                // The offset is redrawn from the rest pose each frame rather than accumulated, so
                // displacement stays within the current intensity.
                trfSelf.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
                trfSelf.rotation = new Quaternion(OriginalRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * fRotateBase,
                                                OriginalRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * fRotateBase,
                                                OriginalRot.z + Random.Range(-ShakeIntensity, ShakeIntensity) * fRotateBase,
                                                OriginalRot.w + Random.Range(-ShakeIntensity, ShakeIntensity) * fRotateBase);

                // With the defaults 0.1 and 0.01 this lasts about ten frames, so the shake's
                // duration depends on the frame rate.
                ShakeIntensity -= ShakeDecay;

                // The captured pose is restored once intensity reaches zero or below.
                if(ShakeIntensity <= 0)
				{
					Shaking = false;
					trfSelf.position = OriginalPos;
					trfSelf.rotation = OriginalRot;
				}
            }
        }
    }

    public void DoShake()
	{
    	// Calling this during a shake captures the already displaced pose as the new rest pose.
    	OriginalPos = trfSelf.position;
        OriginalRot = trfSelf.rotation;

        ShakeIntensity = fShakeIntensityBase;
		ShakeDecay = fShakeDecayBase;

		Shaking = true;
	}
}
