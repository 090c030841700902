/*
 * Checks the title screen and its menus: first and returning launches, the timed gift and bonus
 * round, the gun shop, sound, vibration and ad removal settings, ranking, review and the back key.
 * Tests read printed lines, active objects and preferences; Random.InitState fixes the random
 * rolls so gift outcomes repeat. Relaunch reloads the scene on the saved preferences to check what
 * persists.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class TitleTests : Play
{
	[Fact]
	public void FirstLaunchShowsTheTitleWithNoCubesTheGiftReadyAndTheFirstGun ()
	{
		// No commands: this only prints the title left by the constructor's 3-second wait.
		string title = Do ();
		Assert.True (OnScreen ("TitleUI"));
		Assert.Contains ("imgCube/txCubeNum: 0", title);
		Assert.Contains (Timer + "Click!", title);
		Assert.True (Active ("Player/Weapon/Normal/0"));
		Assert.True (Social.localUser.authenticated);
	}

	[Fact]
	public void ASecondLaunchBringsBackCubesGunsBestStageAndTheGiftCountdown ()
	{
		Random.InitState (0);
		Do (Gift, "wait 3");
		int gift = gm.nCube;
		const string Ad = "click ShopUI/Layout/btnAD";
		// Four shop ads pay 4 × 50 = 200 cubes; the title later shows only the gift's cubes, so
		// the gun at Layout/1 spends all 200.
		Do (Shop, Ad, Ad, Ad, Ad, Grid + "/Layout/1", "click ShopUI/Layout/btnBuy", "click btnBack", "wait 60");
		PlayFrom (4);
		Do ("hit Enemies/Stage4/0", "wait 2");

		string title = Relaunch ();
		Assert.Contains ("imgCube/txCubeNum: " + gift, title);
		Assert.Contains ("TitleUI/txClearStage: STAGE 4", title);
		Assert.True (Active ("Player/Weapon/Normal/1"));
		// The gift countdown keeps running across the run and the relaunch.
		Assert.Contains (Timer + "03:47", title);
	}

	[Fact]
	public void TheGiftPaysThenCountsDownFiveMinutes ()
	{
		Random.InitState (0);
		Do (Gift, "wait 3");
		Assert.InRange (gm.nCube, 10, 40);
		Assert.Equal (gm.nCube, PlayerPrefs.GetInt ("HaveCube"));
		// The five-minute countdown shows 04:59 shortly after the gift; the button stays off while
		// counting, shows 01:00 after about four minutes, and reads Click! again once it ends.
		Assert.Contains (Timer + "04:59", Do ("wait 0.5"));
		Assert.Contains ("TitleUI/Bottom/Layout/btnGift (off)", Do ("wait 239"));
		Assert.Contains (Timer + "01:00", Do ());
		Assert.Contains (Timer + "Click!", Do ("wait 61"));
	}

	[Fact]
	public void TheBonusPopupPlaysTheBonusRoundOrGivesTheGift ()
	{
		// With this seed the gift's roll offers the bonus game instead of cubes.
		Random.InitState (14);
		Assert.Contains ("RewardPopUp/txMessage: BONUS GAME!", Do (Gift));
		Do ("click RewardPopUp/btnBonusGame/btnYes", Shoot, "hit Bonus");
		// Hitting the bonus pays 50 cubes, saved at once; 2 seconds later the title is back with
		// the gift timer running.
		Assert.Equal (50, PlayerPrefs.GetInt ("HaveCube"));
		Do ("wait 2");
		Assert.True (OnScreen ("TitleUI"));
		Assert.Contains (Timer, Do ("wait 0.5"));

		Relaunch ();
		Random.InitState (14);
		// Waiting 300 seconds ends the countdown; declining the bonus gives the regular gift, so
		// 50 + 10..40 gives 60..90.
		Do ("wait 300", Gift, "click RewardPopUp/btnBonusGame/btnNo", "wait 3");
		Assert.InRange (gm.nCube, 60, 90);
	}

	[Fact]
	public void TheShopShowsEachGunItsGradeAndPriceAndBuysWhenAffordable ()
	{
		// One cube short of the 400 price keeps the buy button off and the equipped gun unchanged.
		gm.nCube = 399;
		string magic = Do (Shop, Grid + "#1/Layout/3");
		Assert.Contains ("ShopUI/imgMyGun/txMyGun: WHITE .2", magic);
		Assert.Contains ("ShopUI/imgGrade/txGrade: MAGIC", magic);
		Assert.Contains ("ShopUI/Layout/btnBuy/imgCube/txPrice: 400", magic);
		Assert.Contains ("ShopUI/Layout/btnBuy (off)", magic);
		Assert.True (Active ("Player/Weapon/Normal/0"));

		gm.nCube = 400;
		Do (Grid + "#1/Layout/3", "click ShopUI/Layout/btnBuy");
		// At exactly 400 the purchase leaves 0 cubes, equips the gun and hides the buy button.
		Assert.Equal (0, gm.nCube);
		Assert.True (Active ("Player/Weapon/Magic/3"));
		Assert.False (OnScreen ("ShopUI/Layout/btnBuy"));
	}

	[Fact]
	public void TheShopAdPaysFiftyCubes ()
	{
		// From a fresh start, one shop ad gives 0 + 50 cubes.
		Assert.Contains ("imgCube/txCubeNum: 50", Do (Shop, "click ShopUI/Layout/btnAD"));
		Assert.Equal (50, PlayerPrefs.GetInt ("HaveCube"));
	}

	[Fact]
	public void SoundOffMutesEverySoundAndVibrationOnVibrates ()
	{
		Do (Settings, "click SettingUI/btnSound");
		// With sound off, no sound line is printed across the whole run, even for a cube hit.
		Assert.DoesNotContain ("sound", Do ("click btnBack", Start, "wait 1", Shoot, "hit Enemies/Stage0/Cube"));
		Do ("hit Enemies/Stage0/0", "wait 2", "click LoseUI/Main/Layout/btnSetting");
		// The first click turns vibration off silently; the second turns it back on and vibrates.
		Assert.DoesNotContain ("vibrate", Do ("click SettingUI/btnVibration"));
		Assert.Contains ("vibrate", Do ("click SettingUI/btnVibration"));
	}

	[Fact]
	public void VibrationOffKeepsTheDefeatStill ()
	{
		Do (Settings, "click SettingUI/btnVibration", "click btnBack", Start, "wait 1", Shoot);
		Assert.DoesNotContain ("vibrate", Do ("hit Enemies/Stage0/0"));
	}

	[Fact]
	public void RemoveAdsChangesNothingUnpaidAndHidesTheAdsOncePaid ()
	{
		Assert.Contains ("not paid", Do (Settings, "click SettingUI/btnAdRemove"));
		Assert.True (OnScreen ("SettingUI/btnAdRemove"));
		Assert.Equal (0, PlayerPrefs.GetInt ("AdRemove"));

		// Makes the next purchase succeed, so the button hides the banner and itself.
		FakeStore.PayNextPurchase ();
		Assert.Contains ("banner hidden", Do ("click SettingUI/btnAdRemove"));
		Assert.False (OnScreen ("SettingUI/btnAdRemove"));
		Assert.Contains ("banner hidden", Relaunch ());
		// activeSelf shows the button itself stays off after the relaunch, not just hidden through
		// its canvas.
		Assert.False (Host.Lookup (Host.Canvas, "SettingUI/btnAdRemove").activeSelf);
	}

	[Fact]
	public void RankingReportsTheBestStageAndShowsTheLeaderboard ()
	{
		PlayFrom (4);
		string ranking = Do ("hit Enemies/Stage4/0", "wait 2", "click btnBack", "click TitleUI/Bottom/Layout/btnRanking");
		Assert.Contains ("best 4", ranking);
		Assert.Contains ("leaderboard LEADERBOARD_ID_PLACEHOLDER: 4", ranking);
	}

	[Fact]
	public void ReviewOpensTheStorePage ()
	{
		Assert.Contains ("open https://play.google.com/store/apps/details?id=", Do ("click TitleUI/Bottom/Layout/btnReview"));
	}

	[Fact]
	public void BackReturnsToTheTitleAndOnTheTitleTogglesTheQuitPopup ()
	{
		// Escape from settings, back from the shop and escape from the lose screen each return to
		// the title; on the title, escape toggles the quit popup.
		Do (Settings, "key escape");
		Assert.True (OnScreen ("TitleUI"));
		Do (Shop, "click btnBack");
		Assert.True (OnScreen ("TitleUI"));
		Do (Start, "wait 1", Shoot, "hit Enemies/Stage0/0", "wait 2", "key escape");
		Assert.True (OnScreen ("TitleUI"));

		Do ("key escape");
		Assert.True (OnScreen ("QuitPopUp"));
		Do ("key escape");
		Assert.False (OnScreen ("QuitPopUp"));
		Do ("key escape", "click QuitPopUp/imgBG/btnNo");
		Assert.False (OnScreen ("QuitPopUp"));
		Assert.Contains ("quit", Do ("key escape", "click QuitPopUp/imgBG/btnYes"));
	}

	[Fact]
	public void TestModeStartsEveryRunAtItsStage ()
	{
		PlayFrom (5);
		// Waiting 8.5 seconds covers the 2 seconds before the lose screen and the 6.5-second ad
		// offer; the restart then begins again at stage 5.
		Do ("hit Enemies/Stage5/0", "wait 8.5");
		Assert.Contains ("GameUI/txStage: STAGE 5", Do ("click LoseUI/Main/btnRestart", "wait 3"));
	}
}
