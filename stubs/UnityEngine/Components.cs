// Stands in for the Unity engine: the built-in components and assets that the scripts use.
// Nothing is drawn or heard: each keeps what the scripts set and read back, and a sound that starts is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Camera.Render marks its target texture black, Texture2D.ReadPixels copies that single colour
	/// out of RenderTexture.active, and Physics tests rays and overlaps only against the
	/// SphereColliders that Engine lists.
	/// </summary>
	public enum TextureFormat { RGB24, ARGB32 }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		/// <summary>
		/// Does nothing, unlike Unity, where Apply uploads SetPixels changes to the GPU.
		/// </summary>
		public void Apply() { }

		/// <summary>
		/// Fills the area with one colour, not the rendered pixels Unity copies.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++) {
				for (int x = 0; x < (int)source.width; x++) {
					int tx = destX + x, ty = destY + y;
					if (tx < width && ty < height) pixels[ty * width + tx] = from == null ? Color.clear : from.color;
				}
			}
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		internal Color color = Color.clear;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public class AssetBundle : Object
	{
		/// <summary>
		/// Always empty, whereas Unity returns every asset in the bundle.
		/// </summary>
		public Object[] LoadAll() { return new Object[0]; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Texture mainTexture;

		public Material() { colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color { get { return GetColor("_Color"); } set { colors["_Color"] = value; } }
		public Vector2 mainTextureOffset { get { return GetOffset("_MainTex"); } set { offsets["_MainTex"] = value; } }

		public Color GetColor(string property) { return colors.ContainsKey(property) ? colors[property] : Color.white; }
		public void SetColor(string property, Color value) { colors[property] = value; }
		public void SetTexture(string property, Texture texture) { if (property == "_MainTex") mainTexture = texture; }
		public Vector2 GetOffset(string property) { return offsets.ContainsKey(property) ? offsets[property] : Vector2.zero; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];

		public Mesh() { }

		public Mesh(Mesh source)
		{
			vertices = (Vector3[])source.vertices.Clone();
			colors = (Color[])source.colors.Clone();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class ParticleEmitter : Component
	{
		public int emitted;

		public void Emit() { emitted++; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }

		/// <summary>
		/// isPlaying stays true until Pause or Stop; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play()
		{
			playing = true;
			Engine.Log("[sound] " + (clip == null ? name : clip.name));
		}

		public void PlayOneShot(AudioClip oneShot) { Engine.Log("[sound] " + (oneShot == null ? name : oneShot.name)); }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve() { keys = new Keyframe[0]; }

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>
		/// Joins keys with straight lines and ignores tangents, unlike Unity's smooth curves: keys
		/// (0,0) and (2,4) give 1 at time 0.5.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	// The board lies on the x-z plane; the camera looks down -y, orthographic, with screen up along +z.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public RenderTexture targetTexture;

		public static Camera main { get { return Engine.MainCamera(); } }
		public static Camera mainCamera { get { return main; } }

		/// <summary>
		/// Camera rotation and projection are ignored, unlike Unity; orthographicSize 5 on a
		/// 480-pixel-high screen makes one pixel 10/480 units.
		/// </summary>
		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.z - c.z) / UnitsPerPixel + Screen.height / 2f, c.y - p.y);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y - p.z, c.z + (p.y - Screen.height / 2f) * UnitsPerPixel);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, -1, 0)); }

		public void Render()
		{
			if (targetTexture != null) targetTexture.color = Color.black;
		}
	}

	public class GUIElement : Behaviour { }

	// Placed by its transform's viewport position plus its pixel inset.
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public class Rigidbody : Component { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	// Every collider is a sphere about its object, its radius scaled with the object.
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float WorldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;

		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 2;

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (SphereCollider c in Engine.Colliders()) {
				if (c.gameObject.layer == IgnoreRaycastLayer) continue;
				Vector3 toCenter = c.transform.position - ray.origin;
				float along = Vector3.Dot(toCenter, ray.direction);
				float r = c.WorldRadius;
				float miss = toCenter.magnitude * toCenter.magnitude - along * along;
				if (miss > r * r) continue;
				float distance = along - Mathf.Sqrt(r * r - miss);
				if (distance < 0 || (found && distance >= hit.distance)) continue;
				found = true;
				hit.collider = c;
				hit.distance = distance;
			}
			return found;
		}

		internal static bool Overlap(SphereCollider a, SphereCollider b)
		{
			return Vector3.Distance(a.transform.position, b.transform.position) < a.WorldRadius + b.WorldRadius;
		}
	}
}
