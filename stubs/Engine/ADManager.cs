// Stand-in for the ad service: a reward video that is always loaded and a banner, both only logged.
using System;
using System.Collections;
using UnityEngine;

public class ADManager : MonoBehaviour
{
	public static ADManager Inst;
	public bool IsAdReady;

	void Awake()
	{
		Inst = this;
	}

	public void CheckRewardIsReady()
	{
		IsAdReady = true;
		Debug.Log("AD reward video ready");
	}

	public void ShowRewardAD(Action callback)
	{
		Debug.Log("AD video playing");
		StartCoroutine(PlayVideo(callback));
	}

	IEnumerator PlayVideo(Action callback)
	{
		yield return new WaitForSeconds(1);
		Debug.Log("AD video finished");
		callback?.Invoke();
	}

	public void StartShowBanner()
	{
		Debug.Log("AD banner shown");
	}

	public void ActiveTheBanner(bool active)
	{
		Debug.Log("AD banner " + (active ? "shown" : "hidden"));
	}
}
