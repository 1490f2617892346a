// Stand-in for the engine's (UnityEngine) visual and audio components, with Resources, RenderSettings, the
// on-screen keyboard and Analytics: they keep their state so the code can read it back; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { public int width = 1, height = 1; }
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader in this stub, unlike Unity, where Shader.Find returns null
		/// when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.props) props[p.Key] = p.Value; }
		internal override Object CloneAsset() { return new Material(this); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { object t; return props.TryGetValue("_MainTex", out t) ? (Texture)t : null; } set { props["_MainTex"] = value; } }
		public void SetColor(string prop, Color c) { props[prop] = c; }
		public Color GetColor(string prop) { object c; return props.TryGetValue(prop, out c) ? (Color)c : Color.white; }
		public void SetFloat(string prop, float v) { props[prop] = v; }
		public void SetTextureOffset(string prop, Vector2 offset) { props[prop + "_ST"] = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool ownMaterial;
		// Reading material gives this renderer its own copy, as the engine does.
		public Material material {
			get {
				if (!ownMaterial) { shared = shared == null ? new Material((Shader)null) : new Material(shared); ownMaterial = true; }
				return shared;
			}
			set { shared = value; ownMaterial = true; }
		}
		public Material sharedMaterial { get { return shared; } set { shared = value; ownMaterial = false; } }
		/// <summary>
		/// The box is centred on the transform and sized by its lossy scale, ignoring the mesh and
		/// rotation, whereas Unity's renderer bounds enclose the rendered mesh in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 p) { positions[index] = p; }
	}

	public class Mesh : Object { public Vector3[] vertices = new Vector3[0]; }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); }

	public class TextMesh : Component { public string text = ""; }

	public class Light : Behaviour { }

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor, ambientLight;
		public static FogMode fogMode = FogMode.Linear;
		public static float fogStartDistance, fogEndDistance = 300;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public int emitted;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { emitted = 0; }
		public void Emit(int count) { emitted += count; }
	}

	public class ParticleEmitter : Component
	{
		public int emitted;
		public void Emit(Vector3 position, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity) { emitted++; }
	}

	public class AudioClip : Object { public float length = 1; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500, dopplerLevel = 1;
		public bool loop, playOnAwake = true;
		float startedAt = -1;
		public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length / Math.Max(pitch, 0.01f)); } }
		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = -1; }
	}

	public static class AudioListener { public static float volume = 1; }

	public static class Resources
	{
		// No asset files ship with the stand-in: a texture load gives a blank texture.
		public static Object Load(string path, Type type) {
			Object o = (Object)Activator.CreateInstance(type, typeof(Texture).IsAssignableFrom(type) ? new object[] { 1, 1 } : null);
			o.name = path;
			return o;
		}
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable }

	// The on-screen keyboard: the host types its text and closes it. Like a person pressing done after
	// typing, it reads as open once more with the typed text before it closes.
	public class TouchScreenKeyboard
	{
		public string text;
		bool open = true;
		internal bool closing;
		public bool active {
			get { if (closing) { closing = false; open = false; return true; } return open; }
			set { open = value; }
		}
		internal static TouchScreenKeyboard current;
		TouchScreenKeyboard(string text) { this.text = text; }
		public static TouchScreenKeyboard Open(string text) { return current = new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t) { return Open(text); }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		/// <summary>
		/// This stub only logs the event and always returns Ok, while Unity sends it to the
		/// Analytics service and can report other results.
		/// </summary>
		public static AnalyticsResult CustomEvent(string name, IDictionary<string, object> data) {
			Debug.Log("Analytics: " + name + (data == null ? "" : " " + string.Join(", ", data)));
			return AnalyticsResult.Ok;
		}
		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receipt, string signature) { return Transaction(productId, amount, currency, receipt, signature, false); }
		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receipt, string signature, bool usingStore) {
			Debug.Log("Analytics: transaction " + productId + " " + amount + " " + currency);
			return AnalyticsResult.Ok;
		}
	}
}
