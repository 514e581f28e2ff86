// Stand-in for the UnityEngine engine: components that only show or play (renderers, animation, audio, lights, particles, lightmaps, GUILayer) and Android's Java bridge; they do nothing (the bridge passes the activity's calls to the host's).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;
		public bool enabled { get; set; } = true;
		public Material material { get { return m_Material ?? (m_Material = new Material(Shader.Find("Diffuse"))); } set { m_Material = value; } }
		// a blank mesh: a unit box around the object
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
		internal override void AfterClone() { m_Material = null; }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; } = new Mesh();
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		public float length { get { return 1f; } }
	}

	public sealed class AnimationState
	{
		internal AnimationState(string name) { this.name = name; clip = new AnimationClip { name = name }; }
		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public float length { get { return clip.length; } }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	// Plays nothing. A clip that is asked for gets a blank state of one second, so the callers' timing runs.
	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		AnimationState m_Playing;
		float m_Start;

		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get { return m_States.Count > 0 ? m_States[0].clip : null; } }
		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

		// a blank prefab's animation has one blank clip
		internal void AddBlankClip() { State("default"); }

		AnimationState State(string name)
		{
			AnimationState s = this[name];
			if (s == null) { s = new AnimationState(name); m_States.Add(s); }
			return s;
		}
		public bool Play(string animation) { m_Playing = State(animation); m_Start = Time.time; return true; }
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { m_Playing = null; }
		public bool isPlaying { get { return m_Playing != null && IsPlaying(m_Playing.name); } }
		public bool IsPlaying(string name)
		{
			if (m_Playing == null || m_Playing.name != name) return false;
			WrapMode w = m_Playing.wrapMode != WrapMode.Default ? m_Playing.wrapMode : wrapMode;
			return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever
				|| (Time.time - m_Start) * Math.Abs(m_Playing.speed) < m_Playing.length;
		}
		internal override void AfterClone()
		{
			m_States = m_States.ConvertAll(a => new AnimationState(a.name));
			m_Playing = null;
		}
	}

	public sealed class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	// Plays nothing: a sound that doesn't loop has ended as soon as it starts.
	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool isPlaying { get { return m_Playing && loop; } }
		public void Play() { m_Playing = true; }
		public void Pause() { m_Playing = false; }
		public void Stop() { m_Playing = false; }
	}

	public sealed class Light : Behaviour { }

	public sealed class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}
	public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2 }
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightmapsMode lightmapsMode { get; set; }
	}
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color ambientLight { get; set; }
	}

	[RequireComponent(typeof(Camera))]
	public sealed class GUILayer : Behaviour { }

	// There is no Java VM here: a call on UnityPlayer's currentActivity goes to the activity the host sets
	// (FrameLoop.JavaActivity), which answers through FrameLoop.UnitySendMessage; any other call does nothing.
	// A call returns the type's default (a blank object for Java objects) unless the activity answers one.
	public class AndroidJavaObject : IDisposable
	{
		const string Activity = "com.unity3d.player.UnityPlayer.currentActivity";
		readonly string m_ClassName;
		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
		static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object r = m_ClassName == Activity && FrameLoop.JavaActivity != null ? FrameLoop.JavaActivity(methodName, args) : null;
			return r is ReturnType t ? t : Blank<ReturnType>();
		}
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
				return (FieldType)(object)new AndroidJavaObject(Activity);
			return Blank<FieldType>();
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
