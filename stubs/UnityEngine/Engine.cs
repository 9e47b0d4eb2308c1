// Stand-in for Unity's player loop and services: the frame loop and scene loading (Engine, driven by the player),
// Application, Input, Screen, Time, PlayerPrefs, Resources, TextAsset, Debug. Not the engine; it runs the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string sceneName;
		public static bool mouseHeld;
		public static List<string> gui = new List<string>();
		internal static List<GameObject> objs = new List<GameObject>();
		internal static List<Coroutine> cos = new List<Coroutine>();
		internal static List<(Object o, double due)> doomed = new List<(Object, double)>();
		internal static string next;
		internal static int frame, pass;
		internal static double now => frame / 60.0;
		static bool building, wasHeld;
		static GameObject mouseTarget;
		static (string t, int n)? click, clickReq;
		static Dictionary<string, int> counts = new Dictionary<string, int>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static List<GameObject> Live() => objs.ToList();

		// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then runs the deferred Awakes.
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out var build)) { Debug.Log("Scene '" + name + "' couldn't be loaded"); return; }
			foreach (var g in objs.ToList()) if (g.transform.p is null && !g.ddol) Kill(g);
			sceneName = name;
			building = true;
			try { build(); } finally { building = false; }
			foreach (var g in objs.ToList()) AwakeAll(g);
		}

		public static void Frame()
		{
			frame++;
			for (bool any = true; any;)
			{
				any = false;
				foreach (var b in Behaviours())
					if (b.awoken && !b.started && b.enabled && !b.dead && b.gameObject.activeInHierarchy)
					{
						any = b.started = true;
						if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
					}
			}
			Each("FixedUpdate");
			if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
			{
				if (mouseHeld && !wasHeld)
				{
					Camera cam = Camera.main;
					mouseTarget = cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var h) ? h.collider.gameObject : null;
					if (mouseTarget) mouseTarget.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
				}
				else if (mouseHeld && mouseTarget) mouseTarget.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
				else if (!mouseHeld && wasHeld && mouseTarget) mouseTarget.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				wasHeld = mouseHeld;
			}
			Each("Update");
			Resume(false);
			click = clickReq; clickReq = null;
			gui.Clear(); counts.Clear();
			Each("OnGUI");
			click = null;
			Resume(true);
			foreach (var d in doomed.Where(d => d.due <= now + 1e-6).ToList()) { doomed.Remove(d); Kill(d.o); }
			if (next != null) { string n = next; next = null; LoadScene(n); }
		}

		public static void Run(float seconds) { for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame(); }

		public static void ClickGui(string text, int n) => clickReq = (text, n);

		internal static bool Button(string t)
		{
			gui.Add("[" + t + "]");
			counts[t] = counts.GetValueOrDefault(t) + 1;
			return click is { } c && c.t == t && c.n == counts[t];
		}

		public static void MakeAsset(GameObject go) { foreach (var t in go.transform.Tree()) { t.go.asset = true; objs.Remove(t.go); } }

		public static void Reset()
		{
			foreach (var g in objs.ToList()) Kill(g);
			cos.Clear(); doomed.Clear(); gui.Clear();
			frame = 0; next = sceneName = null; mouseHeld = wasHeld = false; mouseTarget = null; click = clickReq = null;
			Input.mousePosition = Vector3.zero; Input.touches = new Touch[0];
			Application.platform = RuntimePlatform.WindowsPlayer;
			PlayerPrefs.Clear();
		}

		static List<MonoBehaviour> Behaviours() => objs.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();

		static void Each(string m)
		{
			foreach (var b in Behaviours())
				if (b.started && b.enabled && !b.dead && b.gameObject.activeInHierarchy) Call(b, m);
		}

		internal static void Wake(GameObject g) { if (!building && !g.asset) foreach (var t in g.transform.Tree()) AwakeAll(t.go); }

		static void AwakeAll(GameObject g)
		{
			if (g.dead || !g.activeInHierarchy) return;
			foreach (var b in g.comps.OfType<MonoBehaviour>().ToList())
				if (!b.awoken && !b.dead) { b.awoken = true; Call(b, "Awake"); }
		}

		internal static MethodInfo Method(Type type, string m)
		{
			if (methods.TryGetValue((type, m), out var mi)) return mi;
			for (var t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == m && x.GetParameters().Length <= 1);
			return methods[(type, m)] = mi;
		}

		// Calls a message; an exception is printed and the frame goes on, as in Unity.
		internal static object Call(MonoBehaviour b, string m, object arg = null)
		{
			var mi = Method(b.GetType(), m);
			try { return mi?.Invoke(b, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (Exception e) { Error(e); return null; }
		}

		static void Error(Exception e)
		{
			if (e is TargetInvocationException t) e = t.InnerException;
			Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0]);
		}

		// Runs a coroutine up to its next yield; a finished nested coroutine lets its waiters go on at once.
		internal static void Step(Coroutine c)
		{
			while (!c.done)
			{
				bool more = false;
				if (c.owner && c.owner.gameObject.activeInHierarchy)
					try { more = c.e.MoveNext(); } catch (Exception e) { Error(e); }
				if (!more || c.done)
				{
					c.done = true; cos.Remove(c);
					foreach (var w in cos.Where(w => w.wait == c).ToList()) Step(w);
					return;
				}
				c.wait = c.e.Current; c.frame = frame; c.pass = pass;
				if (c.wait is WaitForSeconds s) c.due = now + s.s;
				if (!(c.wait is Coroutine n && n.done)) return;
			}
		}

		static void Resume(bool endOfFrame)
		{
			pass++;
			cos.RemoveAll(c => c.done);
			foreach (var c in cos.ToList())
			{
				object w = c.wait;
				bool go = endOfFrame ? w is WaitForEndOfFrame && c.pass < pass
					: !(w is WaitForEndOfFrame || w is Coroutine) && c.frame < frame && (!(w is WaitForSeconds) || now >= c.due - 1e-6);
				if (!c.done && (go || !c.owner || !c.owner.gameObject.activeInHierarchy)) Step(c);
			}
		}

		internal static void Kill(Object o)
		{
			if (o is null || o.dead) return;
			if (o is GameObject g)
			{
				foreach (var t in g.transform.Tree()) { t.go.dead = true; t.go.comps.ForEach(c => c.dead = true); objs.Remove(t.go); }
				g.transform.p?.kids.Remove(g.transform);
			}
			else if (o is Component c) { if (c is Transform) return; c.dead = true; c.go.comps.Remove(c); }
			else o.dead = true;
		}

		// Clones the GameObject (of a component) with its children, as Unity serialises: new instances, public and
		// [SerializeField] fields copied, references into the cloned hierarchy pointed at the clone's.
		internal static T Clone<T>(T o, Vector3? pos, Quaternion rot) where T : Object
		{
			var src = o as GameObject ?? (o as Component).go;
			var map = new Dictionary<Object, Object>();
			var root = Dup(src.transform, null, map);
			root.nm = src.nm + "(Clone)";
			foreach (var kv in map) if (kv.Key is Component s && !(s is Transform)) CopyFields(s, kv.Value, map);
			if (pos != null) { root.transform.localPosition = pos.Value; root.transform.localRotation = rot; }
			Wake(root);
			return (T)map[o];
		}

		static GameObject Dup(Transform t, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(t.go.nm) { layer = t.go.layer, active = t.go.active };
			map[t.go] = g; map[t] = g.transform;
			g.transform.localPosition = t.localPosition; g.transform.localRotation = t.localRotation; g.transform.localScale = t.localScale;
			g.transform.p = parent; parent?.kids.Add(g.transform);
			foreach (var c in t.go.comps)
				if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(n); map[c] = n; }
			foreach (var k in t.kids) Dup(k, g.transform, map);
			return g;
		}

		static readonly object skip = new object();

		static void CopyFields(object s, object d, Dictionary<Object, Object> map)
		{
			for (var t = s.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
					{
						object v = Copy(f.GetValue(s), map);
						if (v != skip) f.SetValue(d, v);
					}
		}

		// Values as Unity serialises them; other reference types keep the clone's initialiser.
		static object Copy(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is null || v is string || v.GetType().IsValueType) return v;
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			var t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) n.Add(Copy(e, map));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				var n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map);
				return n;
			}
			return skip;
		}
	}

	/// <summary>
	/// Only three platforms; Unity's RuntimePlatform lists many more.
	/// </summary>
	public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// A plain field the game or the player may set; Unity's Application.platform is read-only
		/// and reports the platform the build runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		/// <summary>
		/// Always false here; Unity gives true when the game runs in the web player.
		/// </summary>
		public static bool isWebPlayer => false;
		public static void LoadLevel(string name) => Engine.next = name;
		public static void LoadLevelAsync(string name) => Engine.next = name;
		/// <summary>
		/// Only logs the script; Unity runs it in the web page that hosts the player.
		/// </summary>
		public static void ExternalEval(string s) => Debug.Log("ExternalEval: " + s);
		/// <summary>
		/// Only logs the address; Unity opens it in the browser or the app that handles it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	/// <summary>
	/// Fixed, writable fields; Unity's Screen.width and Screen.height are read-only and give the
	/// real display size.
	/// </summary>
	public static class Screen { public static int width = 640, height = 1136; }

	public static class Time
	{
		public static float time => (float)Engine.now;
		/// <summary>
		/// Always one sixtieth of a second, matching Engine's one frame per 1/60 s; Unity gives the
		/// measured duration of the last frame.
		/// </summary>
		public static float deltaTime => 1 / 60f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public Vector2 position; public TouchPhase phase; }

	public static class Input
	{
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int i) => touches[i];
	}

	// Kept in playerprefs.txt in the working folder, one "key<TAB>value" a line, with \ \n \r \t escaped.
	public static class PlayerPrefs
	{
		const string file = "playerprefs.txt";
		static Dictionary<string, string> d;
		static Dictionary<string, string> D
		{
			get
			{
				if (d != null) return d;
				d = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (var l in File.ReadAllLines(file)) { int i = l.IndexOf('\t'); if (i >= 0) d[Un(l[..i])] = Un(l[(i + 1)..]); }
				return d;
			}
		}
		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
		static string Un(string s) => Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value switch { "n" => "\n", "r" => "\r", "t" => "\t", var c => c });
		public static string GetString(string key, string def = "") => D.TryGetValue(key, out var v) ? v : def;
		/// <summary>
		/// Writes the whole file on every call; Unity keeps changes in memory until Save or until
		/// the application quits.
		/// </summary>
		public static void SetString(string key, string v) { D[key] = v; Save(); }
		public static int GetInt(string key, int def = 0) => D.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : def;
		public static void SetInt(string key, int v) => SetString(key, v.ToString());
		public static void Save() => File.WriteAllLines(file, D.Select(kv => Esc(kv.Key) + "\t" + Esc(kv.Value)));
		internal static void Clear() { d = new Dictionary<string, string>(); File.Delete(file); }
	}

	public class TextAsset : Object { public string text { get; internal set; } }

	public static class Resources
	{
		// <build folder>/Resources/<path>.xml, or null.
		public static Object Load(string path, Type type)
		{
			// The type argument is ignored, and only a .xml file is looked for; Unity's
			// Resources.Load finds any asset under a Resources folder of the project and gives
			// null when it is not of that type.
			string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
			return File.Exists(f) ? new TextAsset { nm = Path.GetFileName(path), text = File.ReadAllText(f) } : null;
		}
	}

	public static class Debug
	{
		public static void Log(object m) => Console.WriteLine(m);
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		/// <summary>
		/// Does nothing; Unity pauses the editor.
		/// </summary>
		public static void Break() { }
	}
}
