// Part of the engine stand-in (not the engine): the host's side of it. It keeps the objects, runs frames
// (Start, Update, coroutines, LateUpdate, OnGUI, end-of-frame destruction, scene changes) and resets everything.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Engine {
		static List<GameObject> s_objects = new List<GameObject>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, System.Action> s_scenes = new Dictionary<string, System.Action>();
		static List<string> s_sceneOrder = new List<string>();
		static string s_pendingLevel;
		static string s_loadedLevelName = string.Empty;

		/// <summary>Exceptions thrown by scripts (logged as errors and kept, as the engine goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Every object that is not destroyed, in creation order.</summary>
		public static List<GameObject> Objects { get { return new List<GameObject>(s_objects); } }

		public static string LoadedLevelName { get { return s_loadedLevelName; } }

		/// <summary>The seconds one frame advances game time.</summary>
		public static float FrameTime {
			get { return Time.s_deltaTime; }
			set { Time.s_deltaTime = value; }
		}

		internal static void Register(GameObject go) {
			s_objects.Add(go);
		}

		internal static void Unregister(GameObject go) {
			s_objects.Remove(go);
		}

		internal static void ReportException(Exception e) {
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		/// <summary>Destroys every object, stops every routine, sets time to 0 and resets the stand-ins' host state.</summary>
		public static void Reset() {
			foreach (GameObject go in s_objects.ToArray()) {
				if (go.transform.parent == null) go.DestroyNow();
			}
			s_objects.Clear();
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			s_scenes.Clear();
			s_sceneOrder.Clear();
			s_pendingLevel = null;
			s_loadedLevelName = string.Empty;
			Exceptions.Clear();
			Time.s_time = 0;
			Time.s_frameCount = 0;
			Time.s_deltaTime = 1.0f / 30.0f;
			HostResets();
		}

		/// <summary>Code that builds the objects of a named scene, run when that scene loads.</summary>
		public static void RegisterScene(string name, System.Action build) {
			s_scenes[name] = build;
			if (!s_sceneOrder.Contains(name)) s_sceneOrder.Add(name);
		}

		/// <summary>What Application.LoadLevel calls: the scene changes at the end of the frame.</summary>
		public static void LoadLevel(string name) {
			s_pendingLevel = name;
		}

		/// <summary>Changes the scene now: destroys every object not kept, builds the scene, tells the survivors.</summary>
		public static void LoadLevelNow(string name) {
			s_pendingLevel = null;
			List<GameObject> survivors = new List<GameObject>();
			foreach (GameObject go in s_objects.ToArray()) {
				if (go.m_destroyed) continue;
				if (go.transform.root.gameObject.m_keepOnLoad) survivors.Add(go);
				else if (go.transform.parent == null) go.DestroyNow();
			}
			s_loadedLevelName = name;
			if (!s_sceneOrder.Contains(name)) s_sceneOrder.Add(name);
			System.Action build;
			if (s_scenes.TryGetValue(name, out build)) build();
			int index = s_sceneOrder.IndexOf(name);
			foreach (GameObject go in survivors) {
				if (go.active) go.SendToScripts("OnLevelWasLoaded", index, false);
			}
		}

		public static void Frames(int count) {
			for (int i = 0; i < count; ++i) Frame();
		}

		/// <summary>Runs frames until this much game time has passed.</summary>
		public static void RunSeconds(float seconds) {
			float end = Time.s_time + seconds - Time.s_deltaTime * 0.5f;
			while (Time.s_time < end) Frame();
		}

		/// <summary>Runs frames until the condition holds (true) or the time is up (false).</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds) {
			float end = Time.s_time + maxSeconds;
			while (!condition()) {
				if (Time.s_time >= end) return false;
				Frame();
			}
			return true;
		}

		public static void Frame() {
			Time.s_time += Time.s_deltaTime;
			Time.s_frameCount++;
			Input.BeginFrame();
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour b in scripts) {
				if (!b.m_started && Live(b)) {
					b.m_started = true;
					Messages.Send(b, "Start", null, true);
				}
			}
			foreach (MonoBehaviour b in scripts) {
				if (b.m_started && Live(b)) Messages.Send(b, "Update", null, false);
			}
			StepCoroutines();
			foreach (MonoBehaviour b in Scripts()) {
				if (b.m_started && Live(b)) Messages.Send(b, "LateUpdate", null, false);
			}
			GUI.BeginPass();
			foreach (MonoBehaviour b in Scripts()) {
				if (Live(b)) Messages.Send(b, "OnGUI", null, false);
			}
			GUI.EndPass();
			foreach (KeyValuePair<Object, float> d in s_destroyQueue.ToArray()) {
				if (d.Value <= Time.s_time + 0.0001f) {
					s_destroyQueue.Remove(d);
					if (d.Key) d.Key.DestroyNow();
				}
			}
			if (s_pendingLevel != null) LoadLevelNow(s_pendingLevel);
			Input.EndFrame();
		}

		static bool Live(MonoBehaviour b) {
			return !b.m_destroyed && b.enabled && b.m_gameObject != null && b.m_gameObject.active;
		}

		static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects) {
				if (!go.active) continue;
				foreach (Component c in go.m_components) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null) list.Add(b);
				}
			}
			return list;
		}

		internal static void QueueDestroy(Object obj, float when) {
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine(owner, routine);
			if (routine == null || !owner || !owner.gameObject.active) {
				c.m_done = true;
				return c;
			}
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine c in s_coroutines.ToArray()) {
				if (c.m_owner == owner) {
					c.m_done = true;
					s_coroutines.Remove(c);
				}
			}
		}

		static void StepCoroutines() {
			foreach (Coroutine c in s_coroutines.ToArray()) {
				if (c.m_done) continue;
				if (!c.m_owner || !c.m_owner.gameObject.active) {
					c.m_done = true;
					s_coroutines.Remove(c);
					continue;
				}
				if (c.m_lastFrame != Time.s_frameCount && Ready(c)) Advance(c);
			}
		}

		static bool Ready(Coroutine c) {
			object wait = c.m_waitingOn;
			if (wait is WaitForSeconds) return Time.s_time >= c.m_resumeTime - 0.0001f;
			if (wait is Coroutine) return ((Coroutine)wait).m_done;
			return true;
		}

		/// <summary>Runs the routine to its next yield; it waits at least until the next frame.</summary>
		static void Advance(Coroutine c) {
			c.m_lastFrame = Time.s_frameCount;
			bool more;
			try {
				more = c.m_routine.MoveNext();
			} catch (Exception e) {
				ReportException(e);
				more = false;
			}
			if (!more || c.m_done) {
				c.m_done = true;
				s_coroutines.Remove(c);
				return;
			}
			c.m_waitingOn = c.m_routine.Current;
			WaitForSeconds w = c.m_waitingOn as WaitForSeconds;
			if (w != null) c.m_resumeTime = Time.s_time + w.m_seconds;
		}

		static void HostResets() {
			Input.HostReset();
			GUI.HostReset();
			Screen.HostReset();
			Application.HostReset();
			Random.HostReset();
			Debug.HostReset();
			AudioSource.HostReset();
			Camera.HostReset();
			Collider.HostReset();
			BFGLib.HostReset();
			BFGLibSettings.HostReset();
			EtceteraBinding.HostReset();
			EtceteraAndroid.HostReset();
			com.torreno.primate.ForcedKeyboardManager.HostReset();
			com.torreno.primate.BFGLibAdapter.HostReset();
		}
	}
}
