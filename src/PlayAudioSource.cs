using UnityEngine;

/// <summary>
/// Plays its AudioSource when the button it sits on is clicked. Disabling the component mutes the
/// click (CharMgr does this while the level-up cannot be afforded).
/// </summary>
public class PlayAudioSource : MonoBehaviour
{
	public AudioSource audioSource;

	// NGUI click message
	void OnClick()
	{
		if (enabled && audioSource != null)
		{
			audioSource.Play();
		}
	}
}
