// Stand-in for the UnityEngine engine: the frame loop the host calls (Awake, Start, Update, coroutines, OnGUI in Unity's order).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class FrameLoop
	{
		public static float DeltaTime = 1 / 30f;
		public static int FrameCount;
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static string s_DataPath;

		public static string DataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					s_DataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
					Directory.CreateDirectory(s_DataPath);
				}
				return s_DataPath;
			}
			set
			{
				Directory.CreateDirectory(value);
				s_DataPath = value;
				PlayerPrefs.Unload();
			}
		}

		// Android's Java side: the activity that calls on UnityPlayer.currentActivity reach (method and arguments
		// in, result out; null: there is none), and UnityPlayer.UnitySendMessage, through which it answers: the
		// message reaches the named object's scripts at the start of the next frame, as the player delivers it.
		public static Func<string, object[], object> JavaActivity;
		static readonly Queue<(string, string, string)> s_JavaMessages = new Queue<(string, string, string)>();
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			s_JavaMessages.Enqueue((objectName, methodName, message));
		}

		/// <summary>
		/// A frame here runs only the queued messages, Start, Update, coroutines and OnGUI. Unlike
		/// Unity's player loop, there is no FixedUpdate or LateUpdate pass, so Step never calls
		/// those methods on a script.
		/// </summary>
		public static void Step()
		{
			FrameCount++;
			Time.Advance(DeltaTime);
			BeginInputFrame();
			for (int n = s_JavaMessages.Count; n > 0; n--)
			{
				var (objectName, methodName, message) = s_JavaMessages.Dequeue();
				GameObject g = GameObject.s_Scene.Find(o => o && o.activeInHierarchy && o.name == objectName);
				try { if (g) g.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour mb in live)
				if (!mb.m_Started && Runs(mb)) { mb.m_Started = true; CallHook(mb, "Start"); }
			foreach (MonoBehaviour mb in live)
				if (mb.m_Started && Runs(mb)) CallHook(mb, "Update");
			foreach (Coroutine c in s_Coroutines.ToArray()) c.Step();
			RunOnGUI(CallAllOnGUI);
			Object.FlushPending();
		}

		static void CallAllOnGUI()
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && Runs(mb)) CallHook(mb, "OnGUI");
		}

		static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.isActiveAndEnabled; }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject g in GameObject.s_Scene.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.m_Components)
						if (c is MonoBehaviour mb) r.Add(mb);
			return r;
		}

		public static void Reset()
		{
			foreach (GameObject g in GameObject.s_Scene.ToArray()) Object.DestroyImmediate(g);
			GameObject.s_Scene.Clear();
			Object.s_Pending.Clear();
			s_Coroutines.Clear();
			s_JavaMessages.Clear();
			FrameCount = 0;
			Time.Reset();
			Screen.SetResolution(960, 640, true);
			AudioListener.volume = 1f;
			LightmapSettings.lightmaps = new LightmapData[0];
			RenderSettings.fog = false;
			PlayerPrefs.Unload();
			Resources.s_Cache.Clear();
			ResetInput();
		}
		// H-gui may implement this in FrameLoop.Input.cs to clear the input state on Reset.
		static partial void ResetInput();

		static readonly Dictionary<(System.Type, string), MethodInfo> s_Hooks = new Dictionary<(System.Type, string), MethodInfo>();
		internal static void CallHook(MonoBehaviour mb, string name)
		{
			System.Type t = mb.GetType();
			if (!s_Hooks.TryGetValue((t, name), out MethodInfo m))
			{
				for (System.Type k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
					m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				s_Hooks[(t, name)] = m;
			}
			if (m == null) return;
			try
			{
				object r = m.Invoke(mb, null);
				if (r is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	/// <summary>
	/// In this stub neither of these waits. A yielded one matches no wait in Coroutine.Step, so the
	/// coroutine goes on at the next frame's step, as after yield return null. Unity instead
	/// resumes after the next FixedUpdate, or at the end of the same frame.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour m_Owner;
		readonly IEnumerator m_Routine;
		Func<bool> m_Wait;
		Coroutine m_Parent;
		int m_LastFrame = -1;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }

		internal void Start()
		{
			m_Owner.m_Coroutines.Add(this);
			FrameLoop.s_Coroutines.Add(this);
			Step();
		}

		internal void Stop()
		{
			m_Done = true;
			FrameLoop.s_Coroutines.Remove(this);
			m_Owner.m_Coroutines.Remove(this);
		}

		internal void Step()
		{
			if (m_Done) return;
			if (m_Owner.m_Destroyed || (m_Owner.m_GameObject != null && !m_Owner.m_GameObject.activeInHierarchy)) { Stop(); return; }
			if (m_LastFrame == FrameLoop.FrameCount) return;
			if (m_Wait != null && !m_Wait()) return;
			m_Wait = null;
			m_LastFrame = FrameLoop.FrameCount;
			bool more;
			try { more = m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more)
			{
				Stop();
				// a coroutine waiting on this one goes on in the same frame
				if (m_Parent != null && m_Parent.m_Wait != null) m_Parent.Step();
				return;
			}
			object y = m_Routine.Current;
			if (y is WaitForSeconds w) { float until = Time.time + w.m_Seconds; m_Wait = () => Time.time >= until; }
			else if (y is WWW www) m_Wait = () => www.isDone;
			else if (y is AsyncOperation op) m_Wait = () => op.isDone;
			else if (y is Coroutine c) m_Wait = () => c.m_Done;
			else if (y is IEnumerator e)
			{
				Coroutine child = new Coroutine(m_Owner, e) { m_Parent = this };
				m_Wait = () => child.m_Done;
				child.Start();
			}
		}
	}
}
