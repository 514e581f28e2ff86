// Stand-in for the UnityEngine engine: Time, Screen, Application, Debug, SystemInfo and the other static engine services.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float s_Time, s_Real, s_Delta;
		static int s_Frames;
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_Delta; } }
		// frame-driven like the rest, so runs are repeatable: unscaled seconds of the frames run so far
		public static float realtimeSinceStartup { get { return s_Real; } }
		public static float timeSinceLevelLoad { get { return s_Time; } }
		public static int frameCount { get { return s_Frames; } }
		public static int renderedFrameCount { get { return s_Frames; } }
		internal static void Advance(float dt)
		{
			s_Frames++;
			s_Real += dt;
			s_Delta = dt * timeScale;
			s_Time += s_Delta;
		}
		internal static void Reset() { s_Time = s_Real = s_Delta = 0; s_Frames = 0; timeScale = 1f; }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}

	public static class Application
	{
		public static string persistentDataPath { get { return FrameLoop.DataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		/// <summary>
		/// Only logs the call, and the program keeps running; a Unity player would quit.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed value, not the machine's memory as Unity reports it.
		/// </summary>
		public static int systemMemorySize { get { return 2048; } }
		public static string deviceModel { get { return "stand-in"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public enum iPhoneMovieControlMode { Full = 0, Minimal = 1, CancelOnTouch = 2, Hidden = 3 }
	public static class iPhoneUtils
	{
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			// Knows only these built-in names, so any other layer gives -1; Unity also finds
			// layers named in the project's settings.
			switch (layerName)
			{
				case "Default": return 0;
				case "TransparentFX": return 1;
				case "Ignore Raycast": return 2;
				case "Water": return 4;
				default: return -1;
			}
		}
	}
}
