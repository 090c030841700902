// Stand-in for Unity's engine services that the game calls: application, input, saved
// preferences, resources, sound, camera, physics contacts and the social API. Visible effects
// print one line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }

	public enum KeyCode { Escape = 27 }

	public static class Application
	{
		public static int targetFrameRate;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static event Action quitting;
		public static void OpenURL (string url) => Console.WriteLine ("open " + url);

		public static void Quit ()
		{
			Console.WriteLine ("quit");
			quitting?.Invoke ();
		}
	}

	public static class Input
	{
		static KeyCode? pressed;
		public static bool GetKeyDown (KeyCode key) => pressed == key;
		// The host's call: the key is down for the next frame.
		public static void Press (KeyCode key) => pressed = key;
		internal static void Release () => pressed = null;
	}

	public static class Screen
	{
		public static void SetResolution (int width, int height, bool fullscreen) { }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class Handheld
	{
		public static void Vibrate () => Console.WriteLine ("vibrate");
	}

	// Kept in a plain text file in the working directory, so a second launch is a returning user.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs => prefs ??= File.Exists (file)
			? File.ReadAllLines (file).Select (l => l.Split ('\t')).ToDictionary (p => p[0], p => p[1])
			: new Dictionary<string, string> ();

		public static int GetInt (string key) => Prefs.TryGetValue (key, out string v) ? int.Parse (v) : 0;
		public static float GetFloat (string key) => Prefs.TryGetValue (key, out string v) ? float.Parse (v, CultureInfo.InvariantCulture) : 0;
		public static void SetInt (string key, int value) => Set (key, value.ToString ());
		public static void SetFloat (string key, float value) => Set (key, value.ToString (CultureInfo.InvariantCulture));

		static void Set (string key, string value)
		{
			Prefs[key] = value;
			File.WriteAllLines (file, Prefs.Select (p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll ()
		{
			Prefs.Clear ();
			File.Delete (file);
		}
	}

	// Art and prefabs are not here: each path loads a blank placeholder named after it, the same
	// object each time.
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		public static T Load<T> (string path) where T : Object
		{
			if (!loaded.TryGetValue (path, out Object asset)) {
				string name = path.Substring (path.LastIndexOf ('/') + 1);
				if (typeof (T) == typeof (GameObject)) {
					asset = new GameObject (name);
					GameObject.scene.Remove ((GameObject)asset);
				} else {
					asset = (Object)Activator.CreateInstance (typeof (T));
					asset.name = name;
				}
				loaded[path] = asset;
			}
			return asset as T;
		}
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public void PlayOneShot (AudioClip clip)
		{
			if (isActiveAndEnabled)
				Console.WriteLine ("sound " + clip.name);
		}
	}

	public class Animator : Behaviour
	{
		public void Rebind () { }
		public void CrossFade (string stateName, float normalizedTransitionDuration) { }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class Collider : Component { }

	// A physics contact, made by the host for OnCollisionEnter.
	public class Collision
	{
		public Collision (GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	// Routes to the platform that the game activated, as in Unity.
	public static class Social
	{
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ShowLeaderboardUI () => Active.ShowLeaderboardUI ();
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowLeaderboardUI ();
	}
}
