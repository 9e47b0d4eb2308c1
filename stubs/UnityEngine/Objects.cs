// Stand-in for Unity's UnityEngine objects: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// coroutines and yield instructions. Not the engine; keeps the hierarchy and the script life the game relies on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }
	/// <summary>
	/// Only two primitives; Unity also makes spheres, capsules, cylinders and quads.
	/// </summary>
	public enum PrimitiveType { Cube, Plane }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public class SerializeField : Attribute { }
	public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }
	public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		internal string nm = "";
		internal bool dead;
		public string name
		{
			get => this is Component c ? c.gameObject.nm : nm;
			set { if (this is Component c) c.gameObject.nm = value; else nm = value; }
		}
		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.dead, bn = b is null || b.dead;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null || o.dead);
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public static void Destroy(Object o, float t = 0) => Engine.doomed.Add((o, Engine.now + t));
		public static void DestroyImmediate(Object o) => Engine.Kill(o);
		public static T Instantiate<T>(T o) where T : Object => Engine.Clone(o, null, default);
		public static T Instantiate<T>(T o, Vector3 pos, Quaternion rot) where T : Object => Engine.Clone(o, pos, rot);
		public static Object FindObjectOfType(Type t) =>
			Engine.objs.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).FirstOrDefault(t.IsInstanceOfType);
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
			while (t.p is not null) t = t.p;
			t.go.ddol = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool active = true, ddol, asset;
		public int layer;
		public readonly Transform transform;
		public GameObject gameObject => this;
		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { nm = name; Attach(transform = new Transform()); Engine.objs.Add(this); }
		internal void Attach(Component c) { c.go = this; comps.Add(c); }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.p is null || transform.p.go.activeInHierarchy);
		/// <summary>
		/// Activating only runs pending Awakes; no OnEnable or OnDisable is sent, while Unity sends
		/// them on activation and deactivation.
		/// </summary>
		public void SetActive(bool b) { active = b; if (b) Engine.Wake(this); }
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.Tree()
			.Where(t => includeInactive || t.go.activeInHierarchy).SelectMany(t => t.go.comps.OfType<T>()).ToArray();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			Engine.Wake(this);
			return c;
		}
		// Calls the method on each MonoBehaviour; the argument goes to a method that takes one.
		public void SendMessage(string m, object arg = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (var b in comps.OfType<MonoBehaviour>().ToList())
				if (Engine.Method(b.GetType(), m) != null) { any = true; Engine.Call(b, m, arg); }
			if (!any && o == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + m + " has no receiver!");
		}
		public void SendMessage(string m, SendMessageOptions o) => SendMessage(m, null, o);
		// Cube: unit BoxCollider; Plane: 10 by 10 in local x and z. Both get a Renderer with a white Material.
		public static GameObject CreatePrimitive(PrimitiveType t)
		{
			var g = new GameObject(t.ToString());
			if (t == PrimitiveType.Plane) g.AddComponent<MeshCollider>(); else g.AddComponent<BoxCollider>();
			g.AddComponent<Renderer>().sharedMaterial = new Material();
			return g;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		// A destroyed component's transform throws, as in Unity.
		public Transform transform => dead ? throw new MissingReferenceException("The object of type " + GetType().Name + " has been destroyed") : go.transform;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	/// <summary>
	/// A plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's enabled
	/// property.
	/// </summary>
	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator e)
		{
			var c = new Coroutine { e = e, owner = this };
			Engine.cos.Add(c);
			Engine.Step(c);
			return c;
		}
		public void StopAllCoroutines() { foreach (var c in Engine.cos) if (ReferenceEquals(c.owner, this)) c.done = true; }
		public static void print(object m) => Debug.Log(m);
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float s) { this.s = s; } }
	public class Coroutine : YieldInstruction
	{
		internal IEnumerator e;
		internal MonoBehaviour owner;
		internal bool done;
		internal object wait;
		internal int frame, pass;
		internal double due;
	}

	public class Transform : Component
	{
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		internal List<Transform> Tree() { var l = new List<Transform> { this }; foreach (var k in kids) l.AddRange(k.Tree()); return l; }
		// Keeps the world position, rotation and scale.
		public Transform parent
		{
			get => p;
			set
			{
				Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
				p?.kids.Remove(this); p = value; p?.kids.Add(this);
				position = wp; rotation = wr;
				localScale = p is null ? ws : new Vector3(ws.x / p.lossyScale.x, ws.y / p.lossyScale.y, ws.z / p.lossyScale.z);
			}
		}
		/// <summary>
		/// Internal here; Unity's Transform.lossyScale is public.
		/// </summary>
		internal Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);
		public Vector3 position
		{
			get => p is null ? localPosition : p.TransformPoint(localPosition);
			set => localPosition = p is null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => p is null ? localRotation : p.rotation * localRotation;
			set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 w = localPosition + localRotation * Vector3.Scale(localScale, v);
			return p is null ? w : p.TransformPoint(w);
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(localRotation) * ((p is null ? w : p.InverseTransformPoint(w)) - localPosition);
			return new Vector3(l.x / localScale.x, l.y / localScale.y, l.z / localScale.z);
		}
		public void Translate(Vector3 v, Space s = Space.Self) => position += s == Space.Self ? rotation * v : v;
		public void Rotate(Vector3 e, Space s = Space.Self)
		{
			if (s == Space.Self) localRotation *= Quaternion.Euler(e); else rotation = Quaternion.Euler(e) * rotation;
		}
		public void LookAt(Vector3 t) => LookAt(t, Vector3.up);
		public void LookAt(Vector3 t, Vector3 worldUp) { if (t != position) rotation = Quaternion.LookRotation(t - position, worldUp); }
	}
}
