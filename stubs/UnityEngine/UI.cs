// Stand-in for Unity's UI, events and scene loading: buttons with click listeners, texts and
// images, and a scene load that drops every object of the scene.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public void SetNativeSize () { }
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
		public bool interactable = true;
		public bool IsInteractable () => interactable;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener (UnityAction call) => calls += call;
		public void Invoke () => calls?.Invoke ();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (int sceneBuildIndex)
		{
			foreach (GameObject root in GameObject.scene.ToArray ())
				Object.Destroy (root);
			MonoBehaviour.live.Clear ();
			Coroutine.running.Clear ();
		}
	}
}
