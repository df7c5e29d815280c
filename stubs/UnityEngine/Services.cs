// Stands in for the Unity engine: input, time, screen, application, log, preferences, resources, WWW and coroutines.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, LeftAlt, RightAlt, LeftShift, RightShift, LeftControl, RightControl,
		UpArrow, DownArrow, LeftArrow, RightArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Menu
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the host before each frame.
	public static class Input
	{
		internal static List<Touch> touches = new List<Touch>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool mouseHeld;

		public static Vector3 mousePosition;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKey(string name) { return keys.Contains(ParseKey(name)); }
		/// <summary>
		/// True for every frame the key is held, unlike Unity, where it is true only in the frame
		/// it went down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Only button 0 is ever held in this stub, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

		internal static KeyCode ParseKey(string name)
		{
			KeyCode key;
			// An unknown name gives KeyCode.None here, unlike Unity, which throws an
			// ArgumentException.
			return Enum.TryParse(name.Replace(" ", ""), true, out key) ? key : KeyCode.None;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public static class Application
	{
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void OpenURL(string url) { Engine.Log("[OpenURL] " + url); }
		public static void Quit() { Engine.Log("[Quit]"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	// Reads the Resources folder on disk: a .bytes or .txt file is a TextAsset, an image a blank texture of its size,
	// a .wav or .ogg file a silent AudioClip.
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		static readonly string[] imageTypes = { ".png", ".jpg", ".jpeg" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(root, path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir)) {
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path)) continue;
				Object asset = LoadFile(file);
				if (asset != null && type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(root, path);
			if (Directory.Exists(dir)) {
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files) {
					Object asset = LoadFile(file);
					if (asset != null && type.IsInstanceOfType(asset)) list.Add(asset);
				}
			}
			return list.ToArray();
		}

		static Object LoadFile(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string assetName = Path.GetFileNameWithoutExtension(file);
			if (ext == ".bytes" || ext == ".txt") return new TextAsset { name = assetName, bytes = File.ReadAllBytes(file) };
			if (ext == ".wav" || ext == ".ogg") return new AudioClip { name = assetName };
			if (Array.IndexOf(imageTypes, ext) < 0) return null;
			Texture2D texture = PngSize(file);
			texture.name = assetName;
			return texture;
		}

		static Texture2D PngSize(string file)
		{
			byte[] head = new byte[24];
			using (FileStream s = File.OpenRead(file)) s.ReadAtLeast(head, head.Length, false);
			int w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
			int h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
			return w > 0 && h > 0 && w < 65536 && h < 65536 ? new Texture2D(w, h) : new Texture2D(1, 1);
		}
	}

	// Reads file:// and jar:file://...!/... URLs at once: the bytes, or an error (and no asset bundle) where the file isn't there.
	public class WWW
	{
		public readonly string url;
		public readonly byte[] bytes;
		public readonly string error;
		public readonly AssetBundle assetBundle;

		public WWW(string url)
		{
			this.url = url;
			string path = url.Replace("jar:file://", "").Replace("file://", "").Replace("!/", "/");
			if (File.Exists(path)) {
				bytes = File.ReadAllBytes(path);
				assetBundle = new AssetBundle();
			} else {
				error = "Couldn't open file " + path;
				bytes = new byte[0];
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal bool done;
		internal object wait;
		internal float resumeTime;
		internal int resumeFrame;
	}
}
