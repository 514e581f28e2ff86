// The engine's part: starts the game's `main` script on a GameObject, runs frames, and takes
// input on standard input, one command a line:
//   tap X Y | drag X1 Y1 X2 Y2 [FRAMES] | pinch X Y FROM TO [FRAMES] | type TEXT | key NAME | wait N | screen | quit
// Usage: dotnet run --project host [-- DATADIR [FLAG|-FLAG ...]]   (DATADIR is persistentDataPath; default
// ./hostdata). The build's flags: each word NAME sets main.__define_NAME__, -NAME clears it (-qa: a release build).
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

static class Program
{
	// Frames run after each command, so coroutines and sockets move on.
	const int FramesPerCommand = 5;
	// Frames a drag or pinch moves over unless the command says; a drag first holds this long, for a long press.
	const int MoveFrames = 10;
	const int HoldFrames = 8;

	static void Main(string[] args)
	{
		FrameLoop.DataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "hostdata");
		// Keeps the sockets and downloads on this machine unless the folder says otherwise.
		WriteIfMissing("config.txt", "127.0.0.1\n4700\n");
		WriteIfMissing("LoadPath.txt", "http://127.0.0.1:4701/\n");
		WriteIfMissing("HttpHost.txt", "http://127.0.0.1:4701\n");
		// The build's flags come before main starts, as the engine's build settings do.
		for (int i = 1; i < args.Length; i++)
		{
			string name = args[i].TrimStart('-');
			FieldInfo flag = typeof(main).GetField("__define_" + name + "__", BindingFlags.Public | BindingFlags.Static);
			if (flag == null || flag.FieldType != typeof(bool)) { Console.Error.WriteLine("no build flag " + name); return; }
			flag.SetValue(null, !args[i].StartsWith("-"));
		}
		// The Android activity behind the Java bridge: the platform SDKs' stand-in.
		FrameLoop.JavaActivity = PlatformActivity.Call;

		// The scene's object: the billing and APK components sit beside main, which looks them up.
		GameObject root = new GameObject("main");
		root.AddComponent<AndroidIAB>();
		root.AddComponent<LoadAPKManager>();
		root.AddComponent<main>();
		// The first second: controls ignore clicks 0.3 s after the last one, counted from time 0.
		Run(30);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] word = line.Trim().Split(' ', 2);
			string arg = word.Length > 1 ? word[1] : "";
			switch (word[0])
			{
				case "tap":
					string[] xy = arg.Split(' ');
					FrameLoop.Tap(float.Parse(xy[0]), float.Parse(xy[1]));
					break;
				case "drag":
					float[] d = Array.ConvertAll(arg.Split(' '), float.Parse);
					FrameLoop.Drag(d[0], d[1], d[2], d[3], d.Length > 4 ? (int)d[4] : MoveFrames, HoldFrames);
					Run(d.Length > 4 ? (int)d[4] + HoldFrames : MoveFrames + HoldFrames);
					break;
				case "pinch":
					float[] p = Array.ConvertAll(arg.Split(' '), float.Parse);
					FrameLoop.Pinch(p[0], p[1], p[2], p[3], p.Length > 4 ? (int)p[4] : MoveFrames);
					Run(p.Length > 4 ? (int)p[4] : MoveFrames);
					break;
				case "type": FrameLoop.Type(arg); break;
				case "key": FrameLoop.Key(Enum.Parse<KeyCode>(arg, true)); break;
				case "wait": Run(int.Parse(arg)); break;
				case "screen":
					foreach (var item in FrameLoop.LastFrame)
						Console.WriteLine("{0} {1},{2},{3},{4} {5}", item.Kind, item.Rect.x, item.Rect.y,
							item.Rect.width, item.Rect.height, (item.Text ?? "").Replace("\n", "\\n"));
					break;
				case "quit": return;
				case "": break;
				default: Console.WriteLine("? " + line); break;
			}
			Run(FramesPerCommand);
		}
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			FrameLoop.Step();
			Thread.Sleep((int)(FrameLoop.DeltaTime * 1000));
		}
	}

	static void WriteIfMissing(string name, string text)
	{
		string path = Path.Combine(FrameLoop.DataPath, name);
		if (!File.Exists(path)) File.WriteAllText(path, text);
	}
}
