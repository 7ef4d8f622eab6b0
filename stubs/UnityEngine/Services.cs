// Stand-in for the Unity engine's services: Time, Screen, Input, Application, PlayerPrefs,
// Resources, WWW and AssetBundle. What the player program sets (platform, screen, data folder, web
// root, input) comes from Runtime; what the game asks of the outside is recorded for it to print.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor,
		IPhonePlayer, Android, LinuxPlayer
	}
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode
	{
		None, Escape, Return, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Returns the raw frame delta here, with no smoothing, unlike Unity, whose smoothDeltaTime
		/// averages recent frame times.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
		internal static void BeginFrame(float frame) { deltaTime = frame * timeScale; time += deltaTime; }
	}

	public static class Screen
	{
		public static int width { get { return Runtime.screenWidth; } }
		public static int height { get { return Runtime.screenHeight; } }
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public struct Touch
	{
		public Touch(int fingerId, TouchPhase phase, Vector2 position) { this.fingerId = fingerId; this.phase = phase; this.position = position; }
		public int fingerId { get; private set; }
		public TouchPhase phase { get; private set; }
		public Vector2 position { get; private set; }
	}

	// Button edges are taken from the state the host set since the last frame.
	public static class Input
	{
		static Vector3 mouse;
		static bool held, wasHeld, downEdge, upEdge;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0], pending = new Touch[0];

		public static void SetMouse(Vector2 screenPoint, bool leftDown) { mouse = screenPoint; held = leftDown; }
		public static void SetKey(KeyCode key, bool down) { if(down) keys.Add(key); else keys.Remove(key); }
		public static void SetTouches(params Touch[] touches) { pending = touches; }
		public static void SetAcceleration(Vector3 a) { acceleration = a; }

		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector3 acceleration { get; private set; }
		public static Touch[] touches { get { return touchList; } }
		/// <summary>
		/// Only button 0 can report pressed in this stub; Unity also reports the right and middle
		/// buttons, 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downEdge; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upEdge; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

		internal static void BeginFrame()
		{
			downEdge = held && !wasHeld;
			upEdge = !held && wasHeld;
			wasHeld = held;
			pressed.Clear();
			foreach(KeyCode k in keys) if(!prevKeys.Contains(k)) pressed.Add(k);
			prevKeys.Clear();
			prevKeys.UnionWith(keys);
			touchList = pending;
			pending = new Touch[0];
		}

		internal static void Reset()
		{
			mouse = Vector3.zero;
			held = wasHeld = downEdge = upEdge = false;
			keys.Clear(); prevKeys.Clear(); pressed.Clear();
			touchList = new Touch[0]; pending = new Touch[0];
			acceleration = Vector3.zero;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Runtime.platform; } }
		public static string dataPath { get { return Runtime.dataPath; } }
		public static NetworkReachability internetReachability
		{
			get { return Runtime.offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		/// <summary>
		/// OpenURL, ExternalCall, ExternalEval and Quit only record a line in this stub; Unity
		/// opens the URL, runs the web page's script function or code, and quits the player.
		/// </summary>
		public static void OpenURL(string url) { Runtime.Record("Application.OpenURL " + url); }
		public static void ExternalCall(string functionName, params object[] args)
		{
			Runtime.Record("Application.ExternalCall " + functionName + (args.Length > 0 ? " " + string.Join(" ", args) : string.Empty));
		}
		public static void ExternalEval(string script) { Runtime.Record("Application.ExternalEval " + script); }
		public static void Quit() { Runtime.Record("Application.Quit"); }

		// The scene is built at once; the operation is done when the caller first looks.
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			// Unity instead loads the level in the background over later frames, with isDone false
			// until it finishes.
			Runtime.LoadScene(levelName);
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			return op;
		}
	}

	// Saved to Runtime.prefsFile on each Set, one "type key value" line each, escaped.
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		/// <summary>
		/// Every Set writes the whole file in this stub; Unity keeps changes in memory until Save
		/// is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetString(string key, string value) { values[key] = value ?? string.Empty; Save(); }
		public static IDictionary<string, object> All { get { return values; } }

		public static void Save()
		{
			if(Runtime.prefsFile == null) return;
			StringBuilder sb = new StringBuilder();
			foreach(KeyValuePair<string, object> e in values)
			{
				sb.Append(e.Value is int ? "i\t" : "s\t").Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.ToString())).Append('\n');
			}
			File.WriteAllText(Runtime.prefsFile, sb.ToString());
		}

		internal static void Load()
		{
			values.Clear();
			if(Runtime.prefsFile == null || !File.Exists(Runtime.prefsFile)) return;
			foreach(string line in File.ReadAllLines(Runtime.prefsFile))
			{
				string[] f = line.Split('\t');
				if(f.Length != 3) continue;
				string key = Unescape(f[1]), text = Unescape(f[2]);
				if(f[0] == "i") values[key] = int.Parse(text); else values[key] = text;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < s.Length; i++)
			{
				if(s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}
	}

	// Resources.Load: a blank placeholder of the asked type when src/Resources holds a file of that
	// path with any extension.
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type type)
		{
			string full = Path.Combine(Runtime.resourcesRoot, path);
			string dir = Path.GetDirectoryName(full);
			if(!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			if(files.Length == 0) return null;
			string ext = Path.GetExtension(files[0]).ToLowerInvariant();
			if(type == null || type == typeof(Object))
			{
				type = ext == ".png" || ext == ".jpg" ? typeof(Texture2D) : ext == ".prefab" ? typeof(GameObject) :
					ext == ".guiskin" ? typeof(GUISkin) : ext == ".ttf" ? typeof(Font) : typeof(TextAsset);
			}
			string name = Path.GetFileName(full);
			Object o;
			if(type == typeof(GameObject)) o = new GameObject(name, false);
			else if(type == typeof(TextAsset)) o = new TextAsset(File.ReadAllText(files[0]));
			else if(type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(1, 1);
			else o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}
		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] data) { this.data = data; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	// A bundle wraps the bytes of one file: a PNG is a Texture2D named after the file, anything else
	// a TextAsset.
	public class AssetBundle : Object
	{
		public Object mainAsset { get; private set; }
		internal AssetBundle(string fileName, byte[] data)
		{
			name = fileName;
			bool png = data.Length > 8 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
			mainAsset = png ? (Object)new Texture2D(1, 1) : new TextAsset(data);
			mainAsset.name = fileName;
		}
		/// <summary>
		/// The argument is ignored and only destroyed is set; Unity frees the bundle and, when the
		/// argument is true, also destroys the objects loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	// file:// reads the file; http://HOST/PATH reads <web root>/HOST/PATH, and fails as an offline
	// request would when there is no web root or the player is offline.
	public class WWW
	{
		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		/// <summary>
		/// Always true because the constructor reads the file at once; in Unity the request runs in
		/// the background and isDone turns true when it ends.
		/// </summary>
		public bool isDone { get { return true; } }
		AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			string path = null;
			if(url.StartsWith("file://")) path = url.Substring("file://".Length);
			else if(url.StartsWith("http://") && Runtime.webRoot != null && !Runtime.offline) path = Path.Combine(Runtime.webRoot, url.Substring("http://".Length));
			if(path == null) { error = "Could not resolve host"; return; }
			if(!File.Exists(path)) { error = "Couldn't open file " + path; return; }
			bytes = File.ReadAllBytes(path);
		}

		public AssetBundle assetBundle
		{
			get
			{
				if(bundle == null && bytes != null)
				{
					string file = Path.GetFileNameWithoutExtension(url.Substring(url.LastIndexOf('/') + 1));
					bundle = new AssetBundle(file, bytes);
				}
				return bundle;
			}
		}
	}
}
