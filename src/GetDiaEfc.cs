/*
 * Places a diamond effect and plays its move tween with two particle systems; the world-position
 * setter converts to local space for the tween start.
 */
using UnityEngine;

public class GetDiaEfc : MonoBehaviour {

    public TweenPosition twpSelf;

    public ParticleSystem ptcLightEfc;
    public ParticleSystem ptcDiaEfc;

    public void SetBasePosition(Vector3 v3pos)
    {
        transform.localPosition = v3pos;

        twpSelf.from = v3pos;
    }

    public void SetBaseWorldPosition(Vector3 v3pos)
    {
        transform.position = v3pos;

        twpSelf.from = transform.localPosition;
    }

    public float PlayDiaEffect()
    {
        twpSelf.ResetToBeginning();
        twpSelf.PlayForward();

        ptcLightEfc.Play();
        ptcDiaEfc.Play();

        // Total tween time, delay plus duration.
        return (twpSelf.duration + twpSelf.delay);
    }
}
