// Stand-in for Unity's rendering, audio and immediate GUI: Renderer, Material, Texture2D, AudioClip, AudioSource,
// GUI, GUILayout. Nothing is drawn or played; OnGUI controls are recorded in Engine.gui for the player to print.
namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { public Texture2D(int width, int height) { } }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material m) { nm = m.nm; color = m.color; mainTexture = m.mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] internal Material shared;
		bool own;
		public Material sharedMaterial { get => shared; set { shared = value; own = false; } }
		// This renderer's own copy, made on first use.
		public Material material
		{
			get { if (!own && shared) { shared = new Material(shared); own = true; } return shared; }
			set => sharedMaterial = value;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 p) { }
	}

	public class GUILayoutOption { }

	public static class GUI
	{
		public static Color color = Color.white;
		public static bool Button(Rect r, string text) => Engine.Button(text);
	}

	// Buttons are recorded as "[text]", labels as their text, "\n" at each EndHorizontal.
	public static class GUILayout
	{
		static readonly GUILayoutOption opt = new GUILayoutOption();
		public static bool Button(string text, params GUILayoutOption[] o) => Engine.Button(text);
		public static void Label(string text, params GUILayoutOption[] o) => Engine.gui.Add(text);
		public static void Space(float f) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] o) { }
		public static void EndHorizontal() => Engine.gui.Add("\n");
		public static void BeginVertical(params GUILayoutOption[] o) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 pos, params GUILayoutOption[] o) => pos;
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float f) => opt;
		public static GUILayoutOption Height(float f) => opt;
		public static GUILayoutOption MinWidth(float f) => opt;
	}
}
