// Stand-in for the Unity engine's rendering, GUI and audio: nothing is drawn or played. Textures are
// blank and named; cameras project points; OnGUI calls are recorded each frame, and a click the host
// queues makes the matching Button or Toggle answer once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
		/// <summary>
		/// SetTexture and SetTextureScale do nothing here, so mainTexture keeps its value, while
		/// Unity changes the named texture property.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { }
		public void SetTextureScale(string propertyName, Vector2 scale) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public void ClearParticles() { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, since no clip time passes here, while in Unity it turns
		/// false when a clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class GUIElement : Behaviour { }

	// pixelInset is moved by the transform position (viewport) times the screen size.
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = Color.grey;
		public Rect pixelInset;
		public Rect screenRect
		{
			get { Vector3 p = transform.position; return new Rect(pixelInset.x + p.x * Screen.width, pixelInset.y + p.y * Screen.height, pixelInset.width, pixelInset.height); }
		}
		public bool HitTest(Vector3 screenPosition) { return screenRect.Contains(screenPosition); }
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Font font;
		public Material material = new Material();
	}

	// Perspective or orthographic projection from the transform's world position and rotation; the
	// camera looks along its local +z.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		float aspect { get { return (float)Screen.width / Screen.height; } }
		float halfHeight(float depth) { return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = halfHeight(l.z);
			if(h == 0) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + l.x / (2f * h * aspect), 0.5f + l.y / (2f * h), l.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		// z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = halfHeight(position.z);
			Vector3 l = new Vector3((position.x / Screen.width - 0.5f) * 2f * h * aspect, (position.y / Screen.height - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * l;
		}

		public static Camera main
		{
			get
			{
				// Found by the name "Main Camera" among active objects, while Unity picks the
				// first enabled camera tagged "MainCamera".
				GameObject g = GameObject.Find("Main Camera");
				return g != null ? g.camera : null;
			}
		}
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle("button");
		public GUIStyle label = new GUIStyle("label");
		public GUIStyle toggle = new GUIStyle("toggle");
		public GUIStyle box = new GUIStyle("box");
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public class GUIRecord
	{
		public string kind;
		public Rect rect;
		public string style;
		public string content;
		public string value;
		public bool enabled;
		public override string ToString() { return kind + " " + (style ?? string.Empty) + " \"" + content + "\"" + (value != null ? " " + value : string.Empty) + (enabled ? string.Empty : " (disabled)"); }
	}

	public static class GUI
	{
		public static bool enabled = true;
		public static Color color = Color.white;
		public static List<GUIRecord> records = new List<GUIRecord>();
		static List<GUIRecord> drawing = new List<GUIRecord>();
		static string clickName;
		static int clickIndex, seen;
		// Whether the last queued click found its Button or Toggle.
		public static bool clicked;

		public static void QueueClick(string name, int index) { clickName = name; clickIndex = index; seen = 0; clicked = false; }

		internal static void BeginFrame() { drawing = new List<GUIRecord>(); seen = 0; }
		internal static void EndFrame() { records = drawing; clickName = null; }
		internal static void Reset() { records = new List<GUIRecord>(); drawing = new List<GUIRecord>(); clickName = null; clicked = false; enabled = true; color = Color.white; }

		static GUIRecord Add(string kind, Rect rect, GUIStyle style, string content, string value)
		{
			GUIRecord r = new GUIRecord();
			r.kind = kind; r.rect = rect; r.style = style != null ? style.name : null; r.content = content ?? string.Empty; r.value = value; r.enabled = enabled;
			drawing.Add(r);
			return r;
		}

		static bool Hit(GUIRecord r)
		{
			if(clickName == null || (r.style != clickName && r.content != clickName)) return false;
			if(seen++ != clickIndex) return false;
			clickName = null;
			clicked = r.enabled;
			return r.enabled;
		}

		static string Name(Texture t) { return ReferenceEquals(t, null) ? string.Empty : t.name; }

		public static void DrawTexture(Rect position, Texture image) { Add("DrawTexture", position, null, Name(image), null); }
		public static void Label(Rect position, string text) { Add("Label", position, null, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", position, style, text, null); }
		public static bool Button(Rect position, string text) { return Hit(Add("Button", position, null, text, null)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Hit(Add("Button", position, style, text, null)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Hit(Add("Button", position, style, Name(image), null)); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Hit(Add("Toggle", position, style, text, value ? "on" : "off")) ? !value : value;
		}
	}
}
