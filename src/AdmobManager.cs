/*
 * Keeps a bottom banner and one interstitial ad ready. Awake publishes the instance in admob;
 * Start loads the banner and the first interstitial. Showing a loaded interstitial requests the
 * next at once, and a call with none loaded does nothing.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour{

	public static AdmobManager admob;

	public BannerView bannerView;
	InterstitialAd interstitial;

	const string BANNER_ID = "BANNER_ID_PLACEHOLDER";
	const string INTERSTITIAL_ID = "INTERSTITIAL_ID_PLACEHOLDER";

	void Awake ()
	{
		admob = this;
	}

	void Start ()
	{
		bannerView = new BannerView (BANNER_ID, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd (new AdRequest.Builder ().Build ());
		RequestInterstitial ();
	}

	void RequestInterstitial ()
	{
		interstitial = new InterstitialAd (INTERSTITIAL_ID);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void ShowInterstitialAd ()
	{
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
			RequestInterstitial ();
		}
	}
}
