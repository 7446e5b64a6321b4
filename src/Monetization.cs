using System;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Shows ads in the missions. A point is an ad type mask of the ad SDK (1 interstitial, 129
/// interstitial or video); the callback runs once, when the ad has been watched.
/// </summary>
public class Monetization : MonoBehaviour, IInterstitialAdListener, INonSkippableVideoAdListener {

	public static class AdPoints
	{
		public const int mission_replay_point = Appodeal.INTERSTITIAL;
	}

	public static Monetization instance = null;

	Action onAdWatched;

	void Awake () {
		if (instance == null)
			instance = this;
	}

	public void ShowAd(int _point, Action _onWatched){
		onAdWatched = _onWatched;
		Appodeal.setInterstitialCallbacks (this);
		Appodeal.setNonSkippableVideoCallbacks (this);
		Appodeal.show (_point);
	}

	void AdWatched(){
		if (onAdWatched == null) return;
		Action watched = onAdWatched;
		onAdWatched = null;
		watched ();
	}

	public void onInterstitialLoaded ()
	{
	}

	public void onInterstitialFailedToLoad ()
	{
	}

	public void onInterstitialShown ()
	{
		AdWatched ();
	}

	public void onInterstitialClosed ()
	{
	}

	public void onInterstitialClicked ()
	{
	}

	public void onNonSkippableVideoLoaded ()
	{
	}

	public void onNonSkippableVideoFailedToLoad ()
	{
	}

	public void onNonSkippableVideoShown ()
	{
	}

	public void onNonSkippableVideoFinished ()
	{
		AdWatched ();
	}

	public void onNonSkippableVideoClosed ()
	{
	}
}
