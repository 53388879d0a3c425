/*
 * Moves a coin effect between two local positions by resetting and replaying its tween; it can
 * destroy its object or only deactivate it.
 */
using UnityEngine;

public class GetCoinEfc : MonoBehaviour {

    public Transform trfSelf;

    public TweenPosition twpSelf;

    public void ShowItem(Vector3 v3from, Vector3 v3to)
    {
        trfSelf.localPosition = v3from;

        twpSelf.from = v3from;
        twpSelf.to = v3to;
        twpSelf.ResetToBeginning();
        twpSelf.PlayForward();
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    public void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
