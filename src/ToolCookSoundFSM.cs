/*
 * Wraps seven optional AudioSources for the cooking start, five cooking steps and the finish. Each
 * Play method starts its source only when the source is assigned, has a clip and is not already
 * playing, so repeated calls never restart a sound. Each Stop method acts only on a source that is
 * playing, and StopSoundCookAll applies that to all seven.
 */
using UnityEngine;

public class ToolCookSoundFSM : MonoBehaviour
{
    public AudioSource asCookStart;
    public AudioSource asCook1;
    public AudioSource asCook2;
    public AudioSource asCook3;
    public AudioSource asCook4;
    public AudioSource asCook5;
    public AudioSource asCookFinish;

    /// <summary>
    /// The null checks let any of the seven sources be left unassigned, and the isPlaying checks
    /// make the call harmless when nothing is playing.
    /// </summary>
    public void StopSoundCookAll()
    {
        if (asCookStart != null &&
            asCookStart.isPlaying)
        {
            asCookStart.Stop();
        }

        if (asCook1 != null &&
            asCook1.isPlaying)
        {
            asCook1.Stop();
        }

        if (asCook2 != null &&
            asCook2.isPlaying)
        {
            asCook2.Stop();
        }

        if (asCook3 != null &&
            asCook3.isPlaying)
        {
            asCook3.Stop();
        }

        if (asCook4 != null &&
            asCook4.isPlaying)
        {
            asCook4.Stop();
        }

        if (asCook5 != null &&
            asCook5.isPlaying)
        {
            asCook5.Stop();
        }

        if (asCookFinish != null &&
            asCookFinish.isPlaying)
        {
            asCookFinish.Stop();
        }
    }

    public void PlaySoundCookStart()
    {
        // Checking isPlaying keeps a repeated call from restarting the clip from its beginning; a
        // missing source or clip returns silently.
        if (asCookStart == null ||
            asCookStart.clip == null ||
            asCookStart.isPlaying)
        {
            return;
        }

        asCookStart.Play();
    }

    /// <summary>
    /// Stop is skipped for an unassigned or idle source.
    /// </summary>
    public void StopSoundCookStart()
    {
        if (asCookStart == null ||
            !asCookStart.isPlaying)
        {
            return;
        }

        asCookStart.Stop();
    }

    /// <summary>
    /// Same guard as PlaySoundCookStart; the methods for asCook2 to asCook5 and asCookFinish follow
    /// it too.
    /// </summary>
    public void PlaySoundCook1()
    {
        if (asCook1 == null ||
            asCook1.clip == null ||
            asCook1.isPlaying)
        {
            return;
        }

        asCook1.Play();
    }

    /// <summary>
    /// Mirrors StopSoundCookStart for asCook1.
    /// </summary>
    public void StopSoundCook1()
    {
        if (asCook1 == null ||
            !asCook1.isPlaying)
        {
            return;
        }

        asCook1.Stop();
    }

    public void PlaySoundCook2()
    {
        if (asCook2 == null ||
            asCook2.clip == null ||
            asCook2.isPlaying)
        {
            return;
        }

        asCook2.Play();
    }

    public void StopSoundCook2()
    {
        if (asCook2 == null ||
            !asCook2.isPlaying)
        {
            return;
        }

        asCook2.Stop();
    }

    public void PlaySoundCook3()
    {
        if (asCook3 == null ||
            asCook3.clip == null ||
            asCook3.isPlaying)
        {
            return;
        }

        asCook3.Play();
    }

    public void StopSoundCook3()
    {
        if (asCook3 == null ||
            !asCook3.isPlaying)
        {
            return;
        }

        asCook3.Stop();
    }

    public void PlaySoundCook4()
    {
        if (asCook4 == null ||
            asCook4.clip == null ||
            asCook4.isPlaying)
        {
            return;
        }

        asCook4.Play();
    }

    public void StopSoundCook4()
    {
        if (asCook4 == null ||
            !asCook4.isPlaying)
        {
            return;
        }

        asCook4.Stop();
    }

    public void PlaySoundCook5()
    {
        if (asCook5 == null ||
            asCook5.clip == null ||
            asCook5.isPlaying)
        {
            return;
        }

        asCook5.Play();
    }

    public void StopSoundCook5()
    {
        if (asCook5 == null ||
            !asCook5.isPlaying)
        {
            return;
        }

        asCook5.Stop();
    }

    /// <summary>
    /// As with the other Play methods, an already playing finish sound is left to run rather than
    /// restarted.
    /// </summary>
    public void PlaySoundCookFinish()
    {
        if (asCookFinish == null ||
            asCookFinish.clip == null ||
            asCookFinish.isPlaying)
        {
            return;
        }

        asCookFinish.Play();
    }

    public void StopSoundCookFinish()
    {
        if (asCookFinish == null ||
            !asCookFinish.isPlaying)
        {
            return;
        }

        asCookFinish.Stop();
    }
}
