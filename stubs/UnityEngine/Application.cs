// Stand-in for Unity 4's Application, PlayerPrefs, Ping, Resources, Input, Time, Screen, Debug and
// Gizmos. Device facts come from the Host settings; the ping really goes out, to this machine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 20 }

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(Host.dataPath);
				return Host.dataPath;
			}
		}

		public static RuntimePlatform platform { get { return Host.platform; } }

		public static SystemLanguage systemLanguage { get { return Host.language; } }

		public static NetworkReachability internetReachability { get { return Host.reachability; } }

		public static int loadedLevel { get { return Host.loadedLevel; } }

		public static string loadedLevelName { get { return Host.SceneName(Host.loadedLevel); } }

		public static int levelCount { get { return Host.sceneCount; } }

		public static void LoadLevel(int index) { Host.RequestLoad(index, false); }

		public static void LoadLevelAdditive(int index) { Host.RequestLoad(index, true); }

		// the device's browser: the address is logged and remembered
		public static void OpenURL(string url) {
			Debug.Log("OpenURL: " + url);
			Host.openedUrls.Add(url);
		}

		public static void Quit() { Host.Quit(); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static int GetInt(string key, int defaultValue = 0) {
			string text;
			int value;
			return Values.TryGetValue(key, out text) && int.TryParse(text, out value) ? value : defaultValue;
		}

		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	// A real echo, sent at once to the Host's ping address (this machine unless set otherwise).
	public sealed class Ping {
		readonly bool answered;

		public Ping(string address) {
			try {
				// The address argument is ignored and the echo goes to Host.pingAddress, blocking
				// this constructor for up to one second; Unity's Ping runs in the background and
				// is polled through isDone.
				answered = new System.Net.NetworkInformation.Ping().Send(Host.pingAddress, 1000).Status == System.Net.NetworkInformation.IPStatus.Success;
			} catch (Exception) {
				answered = false;
			}
		}

		public bool isDone { get { return answered; } }
	}

	public static class Resources {
		public static Object Load(string path) { return Host.Load(path, null); }

		/// <summary>
		/// A path with no registered resource gives a blank placeholder named after the path when
		/// the type asked for is Sprite, Texture, AudioClip or Material; Unity returns null for a
		/// missing path.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) { return Host.Load(path, systemTypeInstance); }

		public static Object[] LoadAll(string path, Type systemTypeInstance) { return Host.LoadAll(path, systemTypeInstance); }

		public static void UnloadAsset(Object assetToUnload) { }

		public static void UnloadUnusedAssets() { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static int touchCount { get { return Host.touches.Count; } }

		public static Touch GetTouch(int index) { return Host.touches[index]; }

		public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }

		public static float GetAxis(string axisName) {
			float value;
			return Host.axes.TryGetValue(axisName, out value) ? value : 0f;
		}
	}

	public static class Time {
		public static float time { get { return (float)Host.now; } }

		public static float deltaTime { get; internal set; }

		public static float timeScale { get; set; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen {
		public static int width { get { return Host.screenWidth; } }

		public static int height { get { return Host.screenHeight; } }

		public static int sleepTimeout { get; set; }
	}

	public static class Debug {
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }

		public static void LogWarning(object message) { Write("Warning: " + message); }

		public static void LogError(object message) {
			Write("Error: " + message);
			Host.errors.Add(message + "");
		}

		public static void LogException(Exception exception) {
			Write("Exception: " + exception);
			Host.errors.Add(exception.GetType().Name + ": " + exception.Message);
		}

		static void Write(string line) {
			Host.log.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>
		/// The DrawRay, DrawLine and Gizmos calls draw nothing here; in Unity they show in the
		/// editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos {
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to) { }

		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
