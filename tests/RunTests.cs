/*
 * Plays whole runs from the title: starting and shooting, hitting the target, cubes, enemies and
 * bosses, then checks the printed screen, scene objects and saved preferences. Each test begins on
 * the title with cleared preferences, and PlayFrom relaunches in test mode at a chosen stage,
 * starts a run and shoots. Results are read both from printed lines and from live objects, such as
 * the stage's enemy layout or the camera's field of view.
 */
using UnityEngine;
using Xunit;

public class RunTests : Play
{
	[Fact]
	public void StartShowsStageZeroAndShootFiresOneBulletOfTheEquippedGun ()
	{
		Assert.Contains ("GameUI/txStage: STAGE 0", Do (Start, "wait 1"));
		Assert.Contains ("sound Gun", Do (Shoot));
		GameObject bullet = Assert.Single (GameObject.FindGameObjectsWithTag ("Bullet"));
		Assert.Equal ("Bullet0_0(Clone)", bullet.name);
		// A run has one shot: the shoot button leaves the screen once it is fired.
		Assert.False (OnScreen ("GameUI/btnShoot"));
	}

	[Fact]
	public void TheTargetMovesTheRunOnWithTheChapterLayoutsAndBossStages ()
	{
		Do (Start, "wait 1", Shoot);
		// Hitting the target and waiting 3 seconds moves the run to stage 1 and activates that
		// stage's enemy layout.
		Assert.Contains ("GameUI/txStage: STAGE 1", Do ("hit Target", "wait 3"));
		Assert.True (Active ("Enemies/Stage1/0"));

		PlayFrom (8);
		// After the stage 8 target a boss appears in place of the target; the pattern matches its
		// printed name.
		Assert.Matches ("Boss/[0-9]", Do ("hit Target", "wait 5"));
		Assert.False (Active ("Target"));

		PlayFrom (20);
		// The camera widens in later chapters: 90 at stage 20 and 100 at stage 40.
		Assert.Equal (90, Host.Field.transform.Find ("Camera/MainCamera").GetComponent<Camera> ().fieldOfView);
		PlayFrom (40);
		Assert.Equal (100, Host.Field.transform.Find ("Camera/MainCamera").GetComponent<Camera> ().fieldOfView);
	}

	[Fact]
	public void CubesPayOneOrFiveAreSavedAndComeBack ()
	{
		Do (Start, "wait 1", Shoot);
		// A Cube pays 1 and a BigCube pays 5, so 1 + 5 = 6, and the total is saved at once.
		Assert.Contains ("imgCube/txCubeNum: 6", Do ("hit Enemies/Stage0/Cube", "hit Enemies/Stage0/BigCube"));
		Assert.Equal (6, PlayerPrefs.GetInt ("HaveCube"));
		Assert.False (Active ("Enemies/Stage0/Cube"));
		// A hit cube is hidden and comes back 2 seconds later.
		Do ("wait 2");
		Assert.True (Active ("Enemies/Stage0/Cube"));
	}

	[Fact]
	public void TheEnemyEndsTheRunAndTheAdPanelFallsBack ()
	{
		PlayFrom (3);
		Assert.Contains ("vibrate", Do ("hit Enemies/Stage3/0"));
		Assert.Contains ("LoseUI/txScore: STAGE 3", Do ("wait 2"));
		Assert.Equal (3, PlayerPrefs.GetInt ("FinalStage"));
		Assert.True (OnScreen ("LoseUI/Sub"));
		// The ad offer stays 6.4 seconds after the lose screen appears and is replaced by the main
		// panel by 6.5 seconds.
		Do ("wait 6.4");
		Assert.True (OnScreen ("LoseUI/Sub"));
		Do ("wait 0.1");
		Assert.False (OnScreen ("LoseUI/Sub"));
		Assert.True (OnScreen ("LoseUI/Main"));
	}

	[Fact]
	public void StageZeroDefeatGoesToTheMainPanelAndRestartPlaysAgain ()
	{
		// At stage 0 no continue is offered, so the main panel shows at once.
		Do (Start, "wait 1", Shoot, "hit Enemies/Stage0/0", "wait 2");
		Assert.True (OnScreen ("LoseUI/Main"));
		Assert.False (OnScreen ("LoseUI/Sub"));
		Assert.Contains ("GameUI/txStage: STAGE 0", Do ("click LoseUI/Main/btnRestart", "wait 3"));
	}

	[Fact]
	public void TheRewardedAdContinuesOnceARun ()
	{
		PlayFrom (2);
		Do ("hit Enemies/Stage2/0", "wait 2");
		string continued = Do ("click LoseUI/Sub/btnAD", "wait 3");
		Assert.Contains ("ad rewardedVideo shown", continued);
		Assert.Contains ("GameUI/txStage: STAGE 2", continued);
		// A second defeat in the same run offers no continue, neither by ad nor by button.
		Do (Shoot, "hit Enemies/Stage2/0", "wait 2");
		Assert.False (OnScreen ("LoseUI/Sub"));
		Assert.False (OnScreen ("LoseUI/Main/btnContinue"));
	}

	[Fact]
	public void WithAdsRemovedTheContinueIsFreeAndOnceARun ()
	{
		// Marks ads as removed before the relaunch, so the continue is a plain button and prints
		// no ad line.
		gm.Result_AdRemove ();
		PlayFrom (2);
		Do ("hit Enemies/Stage2/0", "wait 2");
		Assert.False (OnScreen ("LoseUI/Sub"));
		Assert.DoesNotContain ("ad ", Do ("click LoseUI/Main/btnContinue", "wait 3"));
		Do (Shoot, "hit Enemies/Stage2/0", "wait 2");
		Assert.False (OnScreen ("LoseUI/Main/btnContinue"));
	}

	[Fact]
	public void EveryFifthDefeatWithAdsOnShowsAnInterstitial ()
	{
		for (int defeat = 1; defeat <= 5; defeat++)
			Assert.Equal (defeat == 5, Do (Start, "wait 3", Shoot, "hit Enemies/Stage0/0", "wait 2", "click btnBack").Contains ("interstitial shown"));
	}

	[Fact]
	public void DefeatsWithAdsRemovedAreNotCounted ()
	{
		gm.Result_AdRemove ();
		for (int defeat = 1; defeat <= 5; defeat++)
			Assert.DoesNotContain ("interstitial", Do (Start, "wait 3", Shoot, "hit Enemies/Stage0/0", "wait 2", "click btnBack"));
	}

	[Fact]
	public void TheBossPaysForItsOwnChapterThenTheNextStageFollows ()
	{
		PlayFrom (19);
		// Do with no commands only prints the screen, from which the boss's name is taken.
		string boss = System.Text.RegularExpressions.Regex.Match (Do (), "Boss/[0-9]").Value;
		string popup = Do ("hit " + boss, "wait 1");
		Assert.Contains ("RewardPopUp/txMessage: BOSS DEFEAT!", popup);
		// Preferences start cleared and the run collects nothing else, so nCube is the boss's
		// payment alone.
		Assert.InRange (gm.nCube, 5, 9);
		Assert.Contains ("RewardPopUp/imgOutLine/imgCube/txGun: +" + gm.nCube, popup);
		Assert.Contains ("GameUI/txStage: STAGE 20", Do ("click RewardPopUp/btnYes", "wait 3"));
	}

	[Fact]
	public void TheLastStageClearsTheGameAndTheNextRunPlaysFresh ()
	{
		PlayFrom (60);
		Do ("hit Target", "wait 2");
		Assert.True (OnScreen ("txClear"));
		Do ("wait 3");
		Assert.True (OnScreen ("TitleUI"));
		Assert.True (Active ("Clear/Clear"));
		// Leaving test mode makes the next Start begin at stage 0 with the camera back at its
		// start position.
		gm.isTestMode = false;
		Assert.Contains ("GameUI/txStage: STAGE 0", Do (Start, "wait 3", Shoot));
		Assert.Equal (new Vector3 (0, 3, 7.5f), Host.Field.transform.Find ("Camera/MainCamera").localPosition);
	}

	[Fact]
	public void TheEnemyOfTheLastStageEndsTheRunLikeTheOthers ()
	{
		PlayFrom (60);
		Assert.Contains ("LoseUI/txScore: STAGE 60", Do ("hit Enemies/Stage60/0", "wait 2"));
		gm.isTestMode = false;
		// Waiting 7 seconds lets the ad offer fall back to the main panel, whose restart button is
		// then clicked.
		Assert.Contains ("GameUI/txStage: STAGE 0", Do ("wait 7", "click LoseUI/Main/btnRestart", "wait 3", Shoot));
		Assert.Equal (new Vector3 (0, 3, 7.5f), Host.Field.transform.Find ("Camera/MainCamera").localPosition);
	}
}
