/*
 * Shows a rewarded video and pays out only for a finished view. Awake publishes the instance in
 * unityAds and Start initializes the ad service. The payout follows GameManager's nAdType at the
 * time the result arrives: a continue resumes the run, a reward adds 50 cubes, saves the total
 * under HaveCube and refreshes the UI.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper : MonoBehaviour{

	public static UnityAdsHelper unityAds;

	const string GAME_ID = "GAME_ID_PLACEHOLDER";
	const string REWARDED_VIDEO = "rewardedVideo";

	void Awake ()
	{
		unityAds = this;
	}

	void Start ()
	{
		Advertisement.Initialize (GAME_ID, false);
	}

	public void ShowRewardedAd ()
	{
		// When no ad is ready nothing is shown and no result callback comes.
		if (Advertisement.IsReady (REWARDED_VIDEO)) {
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show (REWARDED_VIDEO, options);
		}
	}

	// Only a finished ad pays; a skipped or failed one changes nothing.
	void HandleShowResult (ShowResult result)
	{
		if (result == ShowResult.Finished) {
			if (GameManager.gManager.nAdType == GameManager.CONTINUE_AD) {
				GameManager.gManager.ContinueGame ();
			} else if (GameManager.gManager.nAdType == GameManager.REWARD_AD) {
				GameManager.gManager.nCube += 50;
				PlayerPrefs.SetInt ("HaveCube", GameManager.gManager.nCube);
				GameManager.gManager.SettingGameUI ();
			}
		}
	}
}
