// Stand-ins for Unity Ads (a shown rewarded ad prints a line and finishes) and Google Mobile Ads
// (banner and interstitial; showing or hiding prints a line).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static void Initialize (string gameId, bool testMode) => initialized = true;
		public static bool IsReady (string placementId) => initialized;

		public static void Show (string placementId, ShowOptions showOptions)
		{
			Console.WriteLine ("ad " + placementId + " shown");
			// Reports Finished at once; Unity Ads reports the real outcome after the ad closes.
			showOptions.resultCallback (ShowResult.Finished);
		}
	}
}

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize ();
	}

	public enum AdPosition { Top, Bottom }

	public class BannerView
	{
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd (AdRequest request) => Show ();
		public void Show () => Console.WriteLine ("banner shown");
		public void Hide () => Console.WriteLine ("banner hidden");
	}

	public class InterstitialAd
	{
		bool loaded;
		public InterstitialAd (string adUnitId) { }
		/// <summary>
		/// Loaded at once, unlike the real SDK's network load.
		/// </summary>
		public void LoadAd (AdRequest request) => loaded = true;
		public bool IsLoaded () => loaded;

		public void Show ()
		{
			Console.WriteLine ("interstitial shown");
			loaded = false;
		}
	}
}
