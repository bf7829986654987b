// The engine's part for the splash and menu scenes: builds each scene from its scripts' public
// fields, runs frames and steps the way the engine routes input, and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Completed;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	public static class Scenes
	{
		public const string Menu = "Menu";
		public const float frameTime = 1f / 30;

		static readonly Type[] splash = { typeof(Splash) };
		static readonly Type[] menu = { typeof(NewMenu), typeof(TournamentScoreController), typeof(StoreVisual), typeof(SoundOption),
			typeof(ContactUs), typeof(FBSharing), typeof(SoundManager), typeof(ToastScript) };

		/// <summary>The objects of the active scene, by the name of the field that holds them.</summary>
		public static Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
		static Dictionary<int, string> shown = new Dictionary<int, string>();
		static string shownScene = "";
		static GameObject dialog, backdrop;

		/// <summary>Switches to the scene and runs its first second; the game scene is not part of this project.</summary>
		public static void start(string scene)
		{
			Application.platform = RuntimePlatform.Android;
			Engine.buildScene = build;
			shown.Clear();
			shownScene = "";
			SceneManager.LoadScene(scene);
			Engine.Frame(frameTime);
			frames(1);
		}

		static void build(string scene)
		{
			named.Clear();
			if (scene != Menu && scene != Constants.SCENE_SPLASH)
				return;
			foreach (Type type in scene == Menu ? menu : splash) {
				GameObject holder = new GameObject(type.Name);
				Component script = holder.AddComponent(type);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
						f.SetValue(script, make(f, holder.transform, scene != Menu));
			}
			if (scene == Menu)
				arrange();
		}

		/// <summary>An object of the field's kind; blank art and sound.</summary>
		static UnityEngine.Object make(FieldInfo f, Transform parent, bool animated)
		{
			if (f.FieldType == typeof(AudioClip))
				return new AudioClip { name = f.Name };
			GameObject g = new GameObject(f.Name);
			g.transform.SetParent(parent);
			named[f.Name] = g;
			if (f.FieldType == typeof(Button) || f.Name.EndsWith("Background"))
				g.AddComponent<Image>();
			if (animated)
				g.AddComponent<Animator>();
			if (f.FieldType == typeof(GameObject))
				return g;
			return f.FieldType == typeof(Transform) ? g.transform : g.AddComponent(f.FieldType);
		}

		/// <summary>What the menu's code looks up beside its fields: button parents, grids, rows, the contact dialog.</summary>
		static void arrange()
		{
			foreach (string label in new[] { "pp_btn_0", "pp_btn_1" }) {
				GameObject button = new GameObject(label + "_button");
				button.transform.SetParent(named[label].transform.parent);
				named[label].transform.SetParent(button.transform);
			}
			foreach (string[] g in new[] { new[] { "pn_Grid", "txt_NoScores", "grid_item" }, new[] { "pn_GridFree", "txt_NoFreeScores", "grid_item_free" } }) {
				Transform grid = named[g[0]].transform;
				grid.gameObject.AddComponent<UIGrid>().cellHeight = 50;
				named[g[1]].transform.SetParent(grid);
				named[g[2]].transform.SetParent(grid);
				named[g[2]].SetActive(false);
				foreach (string text in new[] { "gi_index", "gi_name", "gi_date", "gi_score" }) {
					GameObject t = new GameObject(text);
					t.AddComponent<Text>();
					t.transform.SetParent(named[g[2]].transform);
				}
			}
			named["pn_Grid"].transform.parent.gameObject.AddComponent<UIAnchor>();
			named["txt_toast"].SetActive(false);
			dialog = named["contact dialog"] = new GameObject("contact dialog");
			backdrop = named["contact backdrop"] = new GameObject("contact backdrop");
			dialog.SetActive(false);
			backdrop.SetActive(false);
		}

		/// <summary>
		/// One step, then a second of frames: a public method (Script.method where names clash),
		/// wait:SECONDS, key:A, swipe:left, type:FIELD=TEXT, offline or online.
		/// </summary>
		public static void step(string step)
		{
			string[] s = step.Split(':', 2);
			switch (s[0]) {
			case "wait":
				frames(float.Parse(s[1], CultureInfo.InvariantCulture));
				return;
			case "offline":
			case "online":
				Application.internetReachability = s[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				break;
			case "key":
				Engine.Frame(frameTime, () => Input.keysDown.Add(Enum.Parse<KeyCode>(s[1])));
				break;
			case "swipe":
				// A touch begins at rest, then drags across the screen.
				float d = s[1] == "left" ? -1 : 1;
				foreach ((float x, float dx) in new[] { (0f, 0f), (10f, 10f), (210f, 200f) })
					Engine.Frame(frameTime, () => Input.touches.Add(new Touch { position = new Vector2(640 + d * x, 360), deltaPosition = new Vector2(d * dx, 0) }));
				break;
			case "type":
				string[] kv = s[1].Split('=', 2);
				InputField field = named[kv[0]].GetComponent<InputField>();
				if (field != null)
					field.text = kv[1];
				else
					named[kv[0]].GetComponent<UIInput>().value = kv[1];
				break;
			default:
				Engine.Frame(frameTime, () => call(step));
				break;
			}
			frames(1);
		}

		/// <summary>A button's call: the public method of the first script that has it.</summary>
		static void call(string name)
		{
			string[] n = name.Split('.');
			foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(false)) {
				MethodInfo m = b.GetType().GetMethod(n[n.Length - 1]);
				if (m != null && m.DeclaringType == b.GetType() && (n.Length == 1 || b.GetType().Name == n[0])) {
					m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { dialog, backdrop });
					return;
				}
			}
			Debug.Log("no such step: " + name);
		}

		public static void frames(float seconds)
		{
			for (float t = frameTime / 2; t < seconds; t += frameTime)
				Engine.Frame(frameTime);
		}

		/// <summary>What changed on the screen since the last call: the scene, and each object that changed.</summary>
		public static string changes()
		{
			StringBuilder said = new StringBuilder();
			string scene = SceneManager.GetActiveScene().name;
			if (scene != shownScene)
				said.AppendLine("scene: " + scene + (scene == Constants.SCENE_GAME ? " (game mode " + PlayerPrefs.GetString(Constants.PL_Key_CurrentGameMode) + ")" : ""));
			shownScene = scene;
			Dictionary<int, string> now = new Dictionary<int, string>();
			foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>(true)) {
				string path = g.name;
				for (Transform p = g.transform.parent; p != null; p = p.parent)
					path = p.gameObject.name + "/" + path;
				string state = now[g.GetInstanceID()] = path + ": " + describe(g);
				if (!shown.TryGetValue(g.GetInstanceID(), out string was) || was != state)
					said.AppendLine(state);
			}
			foreach (KeyValuePair<int, string> gone in shown.Where(o => !now.ContainsKey(o.Key)))
				said.AppendLine(gone.Value.Split(": ")[0] + ": gone");
			shown = now;
			return said.ToString();
		}

		static string describe(GameObject g)
		{
			Vector3 p = g.transform.position, s = g.transform.localScale;
			Vector2 size = g.transform.sizeDelta;
			string d = (g.activeInHierarchy ? "shown" : "hidden") + string.Format(CultureInfo.InvariantCulture, " at ({0:0},{1:0})", p.x, p.y);
			if (s.x != 1 || s.y != 1)
				d += string.Format(CultureInfo.InvariantCulture, " scale ({0:0.00},{1:0.00})", s.x, s.y);
			if (size.y != 0)
				d += string.Format(CultureInfo.InvariantCulture, " size ({0:0},{1:0})", size.x, size.y);
			string text = g.GetComponent<Text>()?.text ?? g.GetComponent<InputField>()?.text ?? g.GetComponent<UIInput>()?.value;
			if (text != null)
				d += " text \"" + text.Replace("\n", "\\n") + "\"";
			Image i = g.GetComponent<Image>();
			if (i != null)
				d += string.Format(CultureInfo.InvariantCulture, " colour ({0:0.00},{1:0.00},{2:0.00},{3:0.00}) fill {4:0.00}", i.color.r, i.color.g, i.color.b, i.color.a, i.fillAmount);
			Animator a = g.GetComponent<Animator>();
			if (a != null)
				d += " slideUp " + a.GetBool("slideUp");
			return d;
		}
	}
}
