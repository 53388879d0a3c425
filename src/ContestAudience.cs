/*
 * Animates one contest audience member with two independent coroutines. One replays a position
 * tween and the other pops a random emoticon balloon, each after its own start delay and with
 * random pauses between repeats.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ContestAudience : MonoBehaviour 
{
  [Range(0f, 15f)]
  [SerializeField]
  protected float fMotionDelay = 0f;

  [Range(3f, 10f)]
  [SerializeField]
  protected float fMotionTimeMin = 3f;

  [Range(10f, 30f)]
  [SerializeField]
  protected float fMotionTimeMax = 10f;

  [Range(0f, 15f)]
  [SerializeField]
  protected float fEmoticonDelay = 0f;

  [Range(3f, 10f)]
  [SerializeField]
  protected float fEmoticonTimeMin = 3f;

  [Range(10f, 30f)]
  [SerializeField]
  protected float fEmoticonTimeMax = 10f;

  [SerializeField]
  protected bool bMotion = true;

  [SerializeField]
  protected bool bEmoticon = true;

  [SerializeField]
  protected TweenPosition twpAudience = null;

  [SerializeField]
  protected GameObject goEmoticonBalloon = null;

  [SerializeField]
  protected GameObject[] arGoEmoticon = null;
  protected int iCurEmoticon = 0;


  [SerializeField]
  protected AudioSource asEmoticon = null;

  /// <summary>
  /// Hides the tween, the balloon and every emoticon first, so that only the coroutines show them.
  /// </summary>
  void Start()
  {
    twpAudience.enabled = false;
    goEmoticonBalloon.SetActive(false);
    for (int i = 0; i < arGoEmoticon.Length; i++)
    {
      arGoEmoticon[i].SetActive(false);
    }

    if (bMotion)
      StartCoroutine(UpdateMotion());
    if (bEmoticon)
      StartCoroutine(UpdateEmoticon());
  }

  /// <summary>
  /// Waits for the tween's delay plus duration so each motion finishes, then pauses for a random
  /// time between fMotionTimeMin and fMotionTimeMax.
  /// </summary>
  protected IEnumerator UpdateMotion()
  {
    yield return new WaitForSeconds(fMotionDelay);

    while (true)
    {
      ShowMotion();
      yield return new WaitForSeconds(twpAudience.delay + twpAudience.duration);
      yield return new WaitForSeconds(Random.Range(fMotionTimeMin, fMotionTimeMax));
    }
  }

  public void ShowMotion()
  {
    twpAudience.ResetToBeginning();
    twpAudience.PlayForward();
  }

  protected IEnumerator UpdateEmoticon()
  {
    yield return new WaitForSeconds(fEmoticonDelay);

    while (true)
    {
      ShowEmoticon();
      // Uses real time, so the balloon stays up for 2 s even when Time.timeScale is slowed or
      // zero.
      yield return new WaitForSecondsRealtime(2f);
      HideEmoticon();
      yield return new WaitForSeconds(Random.Range(fEmoticonTimeMin, fEmoticonTimeMax));
    }
  }

  /// <summary>
  /// Hides the previous emoticon, then picks any index from 0 to Length-1, which may be the same
  /// one again; arGoEmoticon must not be empty.
  /// </summary>
  public void ShowEmoticon()
  {
    asEmoticon.Play();
    arGoEmoticon[iCurEmoticon].SetActive(false);
    iCurEmoticon = Random.Range(0, arGoEmoticon.Length);
    arGoEmoticon[iCurEmoticon].SetActive(true);
    goEmoticonBalloon.SetActive(true);
  }

  public void HideEmoticon()
  {
    goEmoticonBalloon.SetActive(false);
  }
}
