// Plays the game through the example's scene, as a player at the start does: each test launches
// a fresh scene on cleared preferences and reads what the game prints.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Play
{
	protected const string Start = "click TitleUI/Bottom/btnStart", Shoot = "click GameUI/btnShoot";
	protected const string Gift = "click TitleUI/Bottom/Layout/btnGift", Timer = "TitleUI/Bottom/Layout/btnGift/txTimer: ";
	protected const string Shop = "click TitleUI/Bottom/Layout/btnChange", Settings = "click TitleUI/btnSetting";
	protected const string Grid = "click ShopUI/Scroll View/Viewport/Content/PrefScroll(Clone)";
	readonly StringWriter output = new StringWriter ();

	protected Play ()
	{
		Console.SetOut (output);
		PlayerPrefs.DeleteAll ();
		Host.Load ();
		Do ("wait 3");
	}

	protected static GameManager gm => GameManager.gManager;

	// Does the commands, each of which must be possible, and returns what was printed, the screen last.
	protected string Do (params string[] commands)
	{
		int from = output.GetStringBuilder ().Length;
		foreach (string command in commands)
			Assert.Null (Host.Do (command));
		Host.PrintScreen ();
		return output.ToString ().Substring (from);
	}

	protected static bool Active (string fieldPath) => Host.Lookup (Host.Field, fieldPath)?.activeInHierarchy == true;
	protected static bool OnScreen (string canvasPath) => Host.Lookup (Host.Canvas, canvasPath)?.activeInHierarchy == true;

	// Relaunches the scene on the saved preferences, as a returning user.
	protected string Relaunch (int testStage = -1)
	{
		Host.Load (testStage);
		return Do ("wait 3");
	}

	// Relaunches in the Inspector's test mode at the stage, starts a run and shoots once it is set.
	protected string PlayFrom (int stage)
	{
		Relaunch (stage);
		return Do (Start, "wait 5", Shoot);
	}
}
