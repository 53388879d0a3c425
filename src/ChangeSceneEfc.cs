using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Full-screen fade between scenes. One copy lives across scene loads; the copy each scene
/// brings along destroys itself. Forward covers the screen, reverse uncovers it again.
/// </summary>
public class ChangeSceneEfc : MonoBehaviour
{
	public static ChangeSceneEfc Instance { get; private set; }

	// Camera of the cover layer (GetTouch tests touches against it)
	public Camera cameraEfc;
	public GameObject goCover;
	public TweenAlpha twaCover;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		goCover.SetActive(false);
	}

	public Camera GetCamera()
	{
		return cameraEfc;
	}

	/// <summary>
	/// Starts covering the screen and returns the fade time in seconds, so callers can wait for it.
	/// </summary>
	public float PlayForwardEfc()
	{
		StopAllCoroutines();
		goCover.SetActive(true);
		twaCover.PlayForward();
		return twaCover.delay + twaCover.duration;
	}

	/// <summary>
	/// Covers the screen, then loads sscene. The new scene uncovers it with PlayReverseEfc.
	/// </summary>
	public float PlayForwardEfc(string sscene)
	{
		float ftime = PlayForwardEfc();
		StartCoroutine(LoadScene(sscene, ftime));
		return ftime;
	}

	public void PlayReverseEfc()
	{
		StopAllCoroutines();
		twaCover.PlayReverse();
		StartCoroutine(HideCover(twaCover.delay + twaCover.duration));
	}

	// Real time, because a scene may leave timeScale at 0
	protected IEnumerator LoadScene(string sscene, float ftime)
	{
		yield return new WaitForSecondsRealtime(ftime);
		SceneManager.LoadSceneAsync(sscene);
	}

	protected IEnumerator HideCover(float ftime)
	{
		yield return new WaitForSecondsRealtime(ftime);
		goCover.SetActive(false);
	}
}
