// Stand-in for Unity's behaviours and player loop: Awake, Start, Update, coroutines and
// InvokeRepeating. PlayerLoop.Frame is the host's call: one call runs one frame of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal bool started;

		MethodInfo Method (string name)
		{
			if (!methods.TryGetValue ((GetType (), name), out MethodInfo m))
				methods[(GetType (), name)] = m = GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		internal object Call (string name, params object[] args)
		{
			MethodInfo m = Method (name);
			if (m == null)
				return null;
			return m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : args, null);
		}

		internal void Awaken ()
		{
			// Awake runs even on an inactive object here; Unity waits until the object is first
			// active.
			Call ("Awake");
			if (Method ("Start") != null || Method ("Update") != null)
				live.Add (this);
		}

		public Coroutine StartCoroutine (IEnumerator routine) => new Coroutine (this, routine);

		public void InvokeRepeating (string methodName, float time, float repeatRate) => StartCoroutine (Repeat (methodName, time, repeatRate));

		IEnumerator Repeat (string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds (time);
			while (true) {
				Call (methodName);
				yield return new WaitForSeconds (repeatRate);
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine> ();
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		bool done;
		Coroutine inner;
		double resumeAt;

		// Runs at once up to the first yield, as in Unity.
		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			running.Add (this);
			Step ();
		}

		void Step ()
		{
			if (!routine.MoveNext ()) {
				done = true;
				running.Remove (this);
				return;
			}
			inner = routine.Current as Coroutine;
			resumeAt = Time.now + (routine.Current is WaitForSeconds w ? w.seconds - 0.0001 : 0.0001);
		}

		internal void Resume ()
		{
			// Only destruction stops a coroutine here; Unity also stops it when the owner's object
			// is deactivated.
			if (owner == null)
				running.Remove (this);
			else if (inner != null ? inner.done : Time.now >= resumeAt)
				Step ();
		}
	}

	public static class Time
	{
		internal static int frame;
		internal static double now => frame / 60.0;
		/// <summary>
		/// Fixed at 1/60 here; Unity's deltaTime varies with each frame's real length.
		/// </summary>
		public static float deltaTime => 1f / 60;
	}

	public static class PlayerLoop
	{
		public static void Frame ()
		{
			Time.frame++;
			foreach (MonoBehaviour b in MonoBehaviour.live.ToArray ())
				if (b != null && !b.started && b.isActiveAndEnabled) {
					b.started = true;
					if (b.Call ("Start") is IEnumerator routine)
						b.StartCoroutine (routine);
				}
			foreach (MonoBehaviour b in MonoBehaviour.live.ToArray ())
				if (b != null && b.isActiveAndEnabled)
					b.Call ("Update");
			foreach (Coroutine c in Coroutine.running.ToArray ())
				c.Resume ();
			Input.Release ();
		}
	}
}
