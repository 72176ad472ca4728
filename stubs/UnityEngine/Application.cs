// Engine stand-in (Unity 3.x/4.x, headless): Application, Time, Input, Debug, PlayerPrefs, WWW, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(Engine.DataPath, "StreamingAssets"); } }
		/// <summary>
		/// isEditor is always false and platform always Android here, whereas Unity reports the
		/// editor or player the game really runs in.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		// Loads take effect at the end of the frame (at once when called outside the frame loop).
		public static void LoadLevel(string name) { Engine.RequestLoad(name, false, null); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true, null); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.RequestLoad(name, true, op);
			return op;
		}
		/// <summary>
		/// Only logs the address; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	// The phone's own services; no movie plays here, so a movie ends as soon as it starts.
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie: " + path);
			return true;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
	}

	public static class Time
	{
		internal static double t, real, sinceLevel;
		internal static float delta = 1f / 30f;
		internal static int frame;
		public static float timeScale = 1f;
		public static float time { get { return (float)t; } }
		public static float deltaTime { get { return delta; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float timeSinceLevelLoad { get { return (float)sinceLevel; } }
		public static int frameCount { get { return frame; } }
		internal static void Reset() { t = real = sinceLevel = 0; frame = 0; timeScale = 1f; delta = Engine.DeltaTime; }
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here; Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Write("[Log] ", message); }
		/// <summary>
		/// The context object is ignored; Unity uses it to point at that object in the editor
		/// console.
		/// </summary>
		public static void Log(object message, Object context) { Write("[Log] ", message); }
		public static void LogWarning(object message) { Write("[Warning] ", message); }
		public static void LogWarning(object message, Object context) { Write("[Warning] ", message); }
		public static void LogError(object message) { Write("[Error] ", message); }
		public static void LogError(object message, Object context) { Write("[Error] ", message); }
		public static void LogException(Exception exception) { Write("[Exception] ", exception); }
		static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message ?? "Null")); }
	}

	// Kept as JSON in <persistentDataPath>/PlayerPrefs.json, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> data;
		static string PrefsFilePath { get { return Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.json"); } }
		internal static void Invalidate() { data = null; }
		static Dictionary<string, string[]> Data
		{
			get
			{
				if (data != null) return data;
				try { data = File.Exists(PrefsFilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(PrefsFilePath)) : null; }
				catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message); }
				return data ?? (data = new Dictionary<string, string[]>());
			}
		}
		static void Set(string key, string type, string value) { Data[key] = new[] { type, value }; Save(); }
		static string Get(string key, string type) { string[] v; return Data.TryGetValue(key, out v) && v[0] == type ? v[1] : null; }
		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(PrefsFilePath));
			File.WriteAllText(PrefsFilePath, JsonSerializer.Serialize(Data));
		}
	}

	// Reads local files at once (file://, jar:file:// or a plain path); there is no network.
	public sealed class WWW : IDisposable
	{
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public WWW(string url)
		{
			bytes = new byte[0];
			string path = url;
			foreach (string prefix in new[] { "jar:file://", "file://" })
				if (path.StartsWith(prefix)) { path = path.Substring(prefix.Length); break; }
			if (path.Contains("://")) error = "No network: " + url;
			else if (!File.Exists(path)) error = "Couldn't open file " + path;
			else bytes = File.ReadAllBytes(path);
		}
		public void Dispose() { }
	}

	public static class Resources
	{
		public static Object Load(string path) { return AssetLoader.Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return AssetLoader.Load(path, systemTypeInstance); }
		/// <summary>
		/// Frees nothing and is done at once; Unity unloads the assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
		// The scene's objects of the type, shown or hidden.
		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindObjects(type, true).ToArray(); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		LeftShift = 304, LeftControl = 306, Menu = 319, Mouse0 = 323
	}

	// What the host set for the coming frame.
	public static class Input
	{
		static List<Touch> next = new List<Touch>(), cur = new List<Touch>();

		public static int touchCount { get { return cur.Count; } }
		public static Touch[] touches { get { return cur.ToArray(); } }
		public static Touch GetTouch(int index) { return cur[index]; }
		// A phone has no keys.
		public static bool GetKey(KeyCode key) { return false; }

		/// <summary>
		/// fingerId is dropped, and Touch here has no fingerId or tapCount, both of which Unity's
		/// Touch provides.
		/// </summary>
		internal static void AddTouch(Vector2 position, TouchPhase phase, int fingerId, Vector2 delta)
		{
			next.Add(new Touch { position = position, phase = phase, deltaPosition = delta });
		}
		internal static void BeginFrame()
		{
			cur = next;
			next = new List<Touch>();
		}
		internal static void EndFrame()
		{
			cur = new List<Touch>();
		}
		internal static void Reset()
		{
			next.Clear(); cur.Clear();
		}
	}
}
