// Stand-in for the Unity engine: frames, time, input, scenes, resources, saved preferences and sound, kept small.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// A fixed 0.02 seconds per frame, scaled by timeScale, unlike Unity, which measures the
		/// real time since the last frame.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// True on the same frames as GetKeyDown in this stub, unlike Unity, which reports a key
		/// only in the frame it is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
	}

	public class AsyncOperation
	{
		public float progress;
		public bool allowSceneActivation, isDone;
		internal string scene;
	}

	public static class Application
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string loadedLevelName;
		public static bool quit;
		static string next;
		static AsyncOperation loading;

		public static void LoadLevel(string name) => next = name;

		public static AsyncOperation LoadLevelAsync(string name) => loading = new AsyncOperation { scene = name };

		public static void Quit()
		{
			Console.WriteLine("quit");
			quit = true;
		}

		// One frame: Start, the host's press, FixedUpdate, Update, coroutines, then a scene change.
		public static void RunFrame(Action press = null)
		{
			foreach (var b in Live().Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			press?.Invoke();
			if (Time.timeScale > 0)
				Live().ForEach(b => b.Call("FixedUpdate"));
			Live().ForEach(b => b.Call("Update"));
			Live().ForEach(b => b.Step());
			Input.keys.Clear();
			if (loading != null)
			{
				loading.progress = Mathf.Min(loading.progress + 0.3f, 0.9f);
				if (loading.progress >= 0.9f && loading.allowSceneActivation)
				{
					Load(loading.scene);
					loading.progress = 1;
					loading.isDone = true;
					loading = null;
				}
			}
			if (next != null)
				Load(next);
		}

		static List<MonoBehaviour> Live() => GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components)
			.OfType<MonoBehaviour>().Where(b => b.woken && b.enabled).ToList();

		static void Load(string name)
		{
			next = null;
			GameObject.all.RemoveAll(g => !g.kept);
			loadedLevelName = name;
			scenes[name]();
			GameObject.all.Where(g => g.activeSelf).ToList().ForEach(g => g.Wake());
		}
	}

	public class AudioClip : Object { }

	public static class Resources
	{
		public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(AudioClip))
				return (T)(Object)new AudioClip { name = path };
			var prefab = prefabs[path]();
			GameObject.all.Remove(prefab);
			return (T)(Object)prefab;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public void Play() => PlayOneShot(clip);
		public void PlayOneShot(AudioClip clip)
		{
			if (!mute)
				Console.WriteLine("sound " + clip.name);
		}
	}

	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, string> Read() => File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		static void Set(string key, string value)
		{
			var prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(FileName, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value.ToString());
		public static float GetFloat(string key, float defaultValue) =>
			Read().TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static void DeleteAll() => File.Delete(FileName);
	}

	public static class Debug
	{
		/// <summary>
		/// The empty body draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
