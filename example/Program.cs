// The start: does the Unity host's part and no more. It lays out the scene that the editor would
// hold, runs the player loop and turns the commands read from standard input into the player's
// clicks, the bullet's physics contacts, the back key and the passing of time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Application.Quit raises quitting, so a quit from inside the game ends both the read loop and any
// wait that is running.
Application.quitting += () => Host.quit = true;
// The optional first argument is the test stage; int.Parse throws on a non-number, and with no
// argument -1 leaves test mode off.
Host.Load (args.Length > 0 ? int.Parse (args[0]) : -1);
string line;
// quit is checked before each read, so no further line is taken once the game has quit.
while (!Host.quit && (line = Console.ReadLine ()) != null) {
	Console.WriteLine ("> " + line);
	string error = Host.Do (line.Trim ());
	if (error != null)
		Console.WriteLine (error);
	// The screen is printed after every command, including one that failed.
	Host.PrintScreen ();
}

public static class Host
{
	/// <summary>
	/// The two roots that Load builds; Do, Lookup and PrintScreen all search under them, so Load
	/// must run first.
	/// </summary>
	public static GameObject Canvas, Field;
	public static bool quit;

	// Lays out the scene and runs its first frame; a stage of 0 or more sets the Inspector's test mode.
	public static void Load (int testStage = -1)
	{
		SceneManager.LoadScene (0);
		Field = new GameObject ("Field");
		// Transform.Find makes each child that is not there yet, so these look-ups also build the
		// field's tree: stages 0 to LAST_STAGE inclusive each get an enemy 0, a Cube and a
		// BigCube.
		for (int i = 0; i <= GameManager.LAST_STAGE; i++) {
			Field.transform.Find ("Enemies/Stage" + i + "/0").gameObject.AddComponent<Enemy> ();
			Field.transform.Find ("Enemies/Stage" + i + "/Cube").gameObject.AddComponent<Cube> ();
			Field.transform.Find ("Enemies/Stage" + i + "/BigCube").gameObject.AddComponent<Cube> ();
		}
		Field.transform.Find ("Target").gameObject.AddComponent<Target> ();
		// Bosses are named 0 to 9 because Boss parses its own name as the index of its hit effect.
		for (int i = 0; i < 10; i++)
			Field.transform.Find ("Boss/" + i).gameObject.AddComponent<Boss> ();
		Field.transform.Find ("Bonus").gameObject.AddComponent<BonusTarget> ();
		// All 5 × 12 = 60 bullet prefabs are tagged; Resources.Load returns the same object for a
		// path and clones copy the tag, so every fired bullet is found by the tag search in hit
		// and passes CompareTag.
		for (int grade = 0; grade < 5; grade++)
			for (int number = 0; number < 12; number++)
				Resources.Load<GameObject> ("Prefab/Bullet/Bullet" + grade + "_" + number).tag = "Bullet";
		// Hidden before GameManager is added, so its Awake, which AddComponent runs at once,
		// already sees these inactive.
		Hide (Field, "Bonus", "Camera/BonusCamera", "Camera/RewardCamera", "Clear/Clear");

		Canvas = new GameObject ("Canvas");
		Hide (Canvas, "RewardPopUp", "QuitPopUp", "txClear", "imgReward", "btnBack");
		Canvas.AddComponent<AudioSource> ();
		GameManager gm = Canvas.AddComponent<GameManager> ();
		// Test mode is set after Awake but before Start, which first runs in the frame at the end
		// of Load.
		if (testStage >= 0) {
			gm.isTestMode = true;
			gm.Stage_ = testStage;
		}
		// Each manager's Awake sets its static instance here; their Start calls run in that first
		// frame.
		new GameObject ("AdmobManager").AddComponent<AdmobManager> ();
		new GameObject ("UnityAdsHelper").AddComponent<UnityAdsHelper> ();
		new GameObject ("UnityIAPManager").AddComponent<UnityIAPManager> ();
		PlayerLoop.Frame ();
	}

	static void Hide (GameObject root, params string[] paths)
	{
		foreach (string path in paths)
			root.transform.Find (path).gameObject.SetActive (false);
	}

	// Does one command; says why in one line when it can't be done.
	public static string Do (string command)
	{
		// Only the first word is split off: "click Canvas/btnBack" gives command click and
		// argument Canvas/btnBack; an empty line gives an empty command and the unknown-command
		// reply.
		string[] words = command.Split (' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
		case "click":
			GameObject target = Lookup (Canvas, arg);
			if (target == null || !target.activeInHierarchy)
				return arg + " is not on screen";
			if (!target.TryGetComponent (out Button button))
				return arg + " is not a button";
			if (!button.interactable)
				return arg + " is off";
			// No frame runs after a click, so anything left to Update or a coroutine shows only
			// after the next wait or key.
			button.onClick.Invoke ();
			return null;
		case "hit":
			GameObject hit = Lookup (Field, arg);
			// The last live tagged object in scene order; new root-level bullets are appended to
			// the scene, so this is the newest of them.
			GameObject bullet = GameObject.FindGameObjectsWithTag ("Bullet").LastOrDefault ();
			if (hit == null || !hit.activeInHierarchy)
				return arg + " is not active";
			if (bullet == null)
				return "no live bullet";
			// Both messages go to every behaviour on the object and one without the method ignores
			// it, so a trigger target and a collision target both answer the same command.
			hit.SendMessage ("OnTriggerEnter", bullet.GetComponent<Collider> ());
			hit.SendMessage ("OnCollisionEnter", new Collision (bullet));
			return null;
		case "key":
			if (arg != "escape")
				return "only the escape key is known";
			// Input releases the key at the end of the frame, so it is down for exactly one frame.
			Input.Press (KeyCode.Escape);
			PlayerLoop.Frame ();
			return null;
		case "wait":
			if (!float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
				return "wait takes seconds";
			// Frames are 1/60 s: wait 0.5 runs 30 frames, wait 0.004 runs none; a quit stops the
			// loop early.
			for (int frame = (int)Math.Round (seconds * 60); frame > 0 && !quit; frame--)
				PlayerLoop.Frame ();
			return null;
		}
		return "unknown command: " + command;
	}

	// Finds an existing object by path; NAME#N is the Nth of several siblings of that name.
	public static GameObject Lookup (GameObject root, string path)
	{
		Transform t = root.transform;
		foreach (string part in path.Split ('/')) {
			string[] name = part.Split ('#');
			// NAME#1 skips one sibling of that name and takes the next; inactive siblings count
			// too, and a non-number after # throws.
			t = Children (t).Where (c => c.name == name[0]).Skip (name.Length > 1 ? int.Parse (name[1]) : 0).FirstOrDefault ();
			if (t == null)
				return null;
		}
		return t.gameObject;
	}

	static IEnumerable<Transform> Children (Transform t) => Enumerable.Range (0, t.childCount).Select (t.GetChild);

	public static void PrintScreen ()
	{
		PrintUI (Canvas.transform, "");
		foreach (string group in new[] { "Enemies", "Boss" })
			foreach (Transform child in Children (Field.transform.Find (group)).Where (c => c.gameObject.activeInHierarchy)) {
				// Prints lines such as "Enemies/Stage0: 0 Cube", the active children of each
				// active group member.
				string inside = string.Join (" ", Children (child).Where (c => c.gameObject.activeSelf).Select (c => c.name));
				Console.WriteLine (group + "/" + child.name + (inside == "" ? "" : ": " + inside));
			}
	}

	static void PrintUI (Transform parent, string path)
	{
		// Counts every sibling of a name, inactive ones too, so the #N printed here is the one
		// Lookup's skip finds.
		Dictionary<string, int> seen = new Dictionary<string, int> ();
		foreach (Transform child in Children (parent)) {
			int nth = seen.GetValueOrDefault (child.name);
			seen[child.name] = nth + 1;
			// An inactive object hides its whole subtree, though its name still counts toward
			// later siblings' numbers.
			if (!child.gameObject.activeSelf)
				continue;
			string name = path + child.name + (nth > 0 ? "#" + nth : "");
			if (child.gameObject.TryGetComponent (out Text text))
				Console.WriteLine (name + ": " + text.text);
			if (child.gameObject.TryGetComponent (out Button button) && !button.interactable)
				Console.WriteLine (name + " (off)");
			PrintUI (child, name + "/");
		}
	}
}
