// Stand-in for the game engine (UnityEngine and UnityEngine.SceneManagement): vectors, colours,
// time, input, screen, log, platform, animator, audio and scenes, as far as the scripts call them.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		/// <summary>Equal within a small distance, as the engine compares them.</summary>
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
		}
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		/// <summary>From min up to, not including, max.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		public static float timeScale = 1;
	}

	public enum KeyCode { A, D }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
	}

	/// <summary>The touches and keys that the host sets for one frame.</summary>
	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();
		public static List<KeyCode> keysDown = new List<KeyCode>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1280 by 720, unlike Unity, which reports the device's own
		/// size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsEditor, Android, IPhonePlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// Only logs the URL and opens nothing, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		internal string scene;
		/// <summary>The loaded scene is switched to at the end of a frame in which this is true.</summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> flags = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { flags[name] = value; }
		public bool GetBool(string name) { return flags.TryGetValue(name, out bool v) && v; }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>
		/// Only logs the clip's name and plays no sound; a null clip throws here, where Unity plays
		/// nothing.
		/// </summary>
		public void Play() { Debug.Log("Sound: " + clip.name); }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static string active = "", pending;
		static AsyncOperation loading;

		public static Scene GetActiveScene() { return new Scene { name = active }; }

		/// <summary>The switch comes at the end of the frame: the old scene's objects go, the new one is built.</summary>
		public static void LoadScene(string sceneName) { pending = sceneName; }

		/// <summary>Loads in the background; the switch waits for allowSceneActivation.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			// The mode is ignored: an Additive load still replaces every object once it switches,
			// unlike Unity, which keeps the current scene.
			return loading = new AsyncOperation { scene = sceneName };
		}

		internal static void switchScene()
		{
			if (pending == null && loading != null && loading.allowSceneActivation)
				pending = loading.scene;
			if (pending == null)
				return;
			active = pending;
			pending = null;
			loading = null;
			// Every object is destroyed here, unlike Unity, which keeps objects marked with
			// DontDestroyOnLoad.
			foreach (GameObject g in Engine.objects.ToArray())
				Engine.destroy(g);
			Engine.buildScene?.Invoke(active);
		}

		internal static void reset() { active = ""; pending = null; loading = null; }
	}
}
