/*
 * Plays a move tween and two particle effects, returning delay plus duration; SetBasePosition only
 * sets the tween start, not the current position.
 */
using UnityEngine;

public class GetPrsEfc : MonoBehaviour {

    public TweenPosition twpSelf;

    public ParticleSystem ptcLightEfc;
    public ParticleSystem ptcPrsEfc;

    public void SetBasePosition(Vector3 v3pos)
    {
        twpSelf.from = v3pos;
    }

    public float PlayPrsEffect()
    {
        twpSelf.ResetToBeginning();
        twpSelf.PlayForward();

        ptcLightEfc.Play();
        ptcPrsEfc.Play();

        return (twpSelf.duration + twpSelf.delay);
    }
}
