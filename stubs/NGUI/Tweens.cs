// Stands in for the NGUI UI toolkit (3.x): tweens that move from `from` to `to` over `duration` after `delay`, on frames.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop }
	public Style style = Style.Once;
	public AnimationCurve animationCurve;	// kept; the stand-in moves linearly
	public float delay;
	public float duration = 1f;
	float fFactor, fWait;
	int iDir = 1;
	bool bStarted;

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }

	void Play(int dir)
	{
		iDir = dir;
		if (!enabled) { enabled = true; bStarted = false; }
		Update();
	}

	public void ResetToBeginning()
	{
		bStarted = false;
		fFactor = iDir < 0 ? 1f : 0f;
		OnUpdate(fFactor);
	}

	void Update()
	{
		// This stub always uses the scaled Time.deltaTime, unlike NGUI, whose tweeners ignore the
		// time scale by default.
		float dt = Time.deltaTime;
		if (!bStarted) { bStarted = true; dt = 0f; fWait = delay; }
		if (fWait > 0f) { fWait -= dt; if (fWait > 0f) return; }
		fFactor += duration > 0f ? iDir * dt / duration : iDir;
		if (style == Style.Loop) fFactor -= (float)Math.Floor(fFactor);
		else if (iDir > 0 ? fFactor > 0.9999f : fFactor < 0.0001f)
		{
			fFactor = iDir > 0 ? 1f : 0f;
			OnUpdate(fFactor);
			// No onFinished callbacks run in this stub, unlike NGUI, which calls them when a Once
			// tween ends.
			enabled = false;
			return;
		}
		OnUpdate(fFactor);
	}

	// applies the value at factor f (0 = from, 1 = to)
	protected abstract void OnUpdate(float f);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;	// Euler angles
	protected override void OnUpdate(float f)
	{
		Vector3 v = from * (1f - f) + to * f;
		transform.localRotation = Quaternion.Euler(v.x, v.y, v.z);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float f)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = from + (to - from) * f;
	}
}
