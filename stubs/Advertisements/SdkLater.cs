// Not an SDK type: internal helper of the SDK stand-ins (Unity Ads, Vungle, AppLovin, Unity IAP) that
// answers on a later frame, as the real SDKs do, from a hidden object kept across scenes.
using System;
using System.Collections;
using UnityEngine;

internal class SdkLater : MonoBehaviour
{
	static SdkLater cmpRunner;

	// Runs each step one frame after the one before, the first on the next frame.
	public static void Run(params Action[] arStep)
	{
		if (cmpRunner == null)
		{
			GameObject go = new GameObject("SdkLater");
			DontDestroyOnLoad(go);
			cmpRunner = go.AddComponent<SdkLater>();
		}
		cmpRunner.StartCoroutine(Steps(arStep));
	}

	static IEnumerator Steps(Action[] arStep)
	{
		foreach (Action step in arStep)
		{
			yield return null;
			step();
		}
	}
}
