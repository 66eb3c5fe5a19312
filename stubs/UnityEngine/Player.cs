// Stand-in for the Unity player loop: coroutines, the clock, the screen, and the host's own API
// (UnityStandIn.Host) that sets the screen, runs frames, and queues IMGUI clicks and NGUI taps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object waitFor;
		float resumeAt;
		int stepFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Step()
		{
			stepFrame = Time.frameCount;
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			waitFor = routine.Current;
			var wait = waitFor as WaitForSeconds;
			if (wait != null) resumeAt = Time.time + wait.seconds;
		}

		bool Ready
		{
			get
			{
				if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
				if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
				if (waitFor is WWW) return ((WWW)waitFor).isDone;
				return stepFrame < Time.frameCount;
			}
		}

		/// <summary>Resumes every coroutine whose wait is over; one whose behaviour was destroyed ends.</summary>
		internal static void RunAll()
		{
			for (int i = 0; i < running.Count; i++)
			{
				var coroutine = running[i];
				if (coroutine.owner == null) coroutine.done = true;
				else if (!coroutine.done && coroutine.Ready) coroutine.Step();
			}
			running.RemoveAll(c => c.done);
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}
}

namespace UnityStandIn
{
	using UnityEngine;

	/// <summary>One IMGUI control drawn in the last frame, with its screen rectangle.</summary>
	public class Control
	{
		public string kind;
		public string text;
		public Rect rect;
		public override string ToString() { return kind + " \"" + text + "\""; }
	}

	/// <summary>The host's part: what the Unity player does around the scripts. Not a Unity API.</summary>
	public static class Host
	{
		internal static readonly List<Control> drawn = new List<Control>();
		internal static Vector2? clickAt;
		internal static Vector2? typedAt;
		internal static string typedText;
		internal static int requestsInFlight;

		public static List<Control> Controls { get { return drawn.ToList(); } }

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>One frame: Start for new behaviours, Update, coroutines, then OnGUI.</summary>
		public static void RunFrame()
		{
			if (requestsInFlight > 0) System.Threading.Thread.Sleep(1);
			Time.frameCount++;
			var behaviours = MonoBehaviour.all.ToList();
			foreach (var b in behaviours)
			{
				if (!b.started && Running(b))
				{
					b.started = true;
					b.Invoke("Start", null);
				}
			}
			foreach (var b in behaviours.Where(b => b.started && Running(b)).ToList()) b.Invoke("Update", null);
			Coroutine.RunAll();
			drawn.Clear();
			foreach (var b in MonoBehaviour.all.Where(b => b.started && Running(b)).ToList()) b.Invoke("OnGUI", null);
			clickAt = null;
			typedAt = null;
			Time.time += Time.deltaTime;
		}

		static bool Running(MonoBehaviour b)
		{
			return b != null && b.enabled && b.gameObject.activeInHierarchy;
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) RunFrame();
		}

		/// <summary>Runs frames until the condition holds, at most cap frames; returns whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, int cap = 5000)
		{
			for (int i = 0; i < cap && !condition(); i++) RunFrame();
			return condition();
		}

		/// <summary>Queues a click at a screen point for the next OnGUI.</summary>
		public static void Click(float x, float y)
		{
			clickAt = new Vector2(x, y);
		}

		/// <summary>Clicks the centre of the button drawn last frame with this text and runs a frame; false if none was drawn.</summary>
		public static bool Press(string text)
		{
			var button = drawn.FirstOrDefault(c => c.kind == "Button" && c.text == text);
			if (button == null) return false;
			Click(button.rect.center.x, button.rect.center.y);
			RunFrame();
			return true;
		}

		/// <summary>Types text at a screen point: the GUI.TextField there returns it in the next OnGUI.</summary>
		public static void Type(float x, float y, string text)
		{
			typedAt = new Vector2(x, y);
			typedText = text;
		}

		/// <summary>An NGUI tap: OnClick goes to an active object whose collider, where it has one, is enabled.</summary>
		public static bool Tap(GameObject target)
		{
			var collider = target.GetComponent<Collider>();
			if (!target.activeInHierarchy || (collider != null && !collider.enabled)) return false;
			target.SendMessage("OnClick");
			return true;
		}

		/// <summary>Empties the scene, the clock and the saved PlayerPrefs, for a fresh run.</summary>
		public static void Reset()
		{
			foreach (var go in GameObject.all.ToList()) Object.Destroy(go);
			Coroutine.running.Clear();
			drawn.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0;
		}
	}
}
