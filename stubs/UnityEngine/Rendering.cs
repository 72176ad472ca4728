// Engine stand-in (Unity 3.x/4.x, headless): cameras, renderers, materials, colliders, physics rays, particles, render settings; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Gives cameras, renderers, materials, colliders, particle systems and global settings their
	/// state without drawing anything. Camera maps points through its Transform and the Screen
	/// size. Colliders raycast against axis-aligned Bounds. ParticleSystem tracks only a playing
	/// flag and a start time, which it checks against Time.time.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float nearClipPlane = 0.3f;
		/// <summary>
		/// In this stub the aspect always comes from Screen and can't be set, unlike Unity, where
		/// code may assign it.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get { return Engine.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}
		public static Camera mainCamera { get { return main; } }

		// Viewport: (0,0) bottom left, (1,1) top right; z = distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * l.z;
			if (h == 0f) h = 1e-6f;
			return new Vector3(l.x / (2f * h * aspect) + 0.5f, l.y / (2f * h) + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
			Vector3 l = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		// Orthographic: from the screen point on the near plane along the view; perspective: a pinhole ray from the camera.
		public Ray ScreenPointToRay(Vector3 p)
		{
			float vx = p.x / Screen.width, vy = p.y / Screen.height;
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(vx, vy, nearClipPlane)), transform.forward);
			return new Ray(transform.position, ViewportToWorldPoint(new Vector3(vx, vy, 1f)) - transform.position);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_materials = new Material[0];
		[NonSerialized] bool m_instanced;
		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; m_instanced = false; }
		}
		// As in Unity, .material gives this renderer its own copy of the shared material on first use.
		public Material material
		{
			get { Instance(); return m_materials[0]; }
			set { sharedMaterial = value; }
		}
		void Instance()
		{
			if (m_instanced) return;
			if (m_materials.Length == 0) m_materials = new Material[] { new Material((Shader)null) { name = "Default-Diffuse" } };
			for (int i = 0; i < m_materials.Length; i++)
				if (m_materials[i] != null) m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)" };
			m_instanced = true;
		}
		// A unit cube around the object, scaled with it.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}
		internal override Object CloneAsset() { return new Material(this); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color c) { colors[propertyName] = c; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetFloat(string propertyName, float v) { floats[propertyName] = v; }
		public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0f; }
		public void SetTexture(string propertyName, Texture t) { textures[propertyName] = t; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		/// <summary>
		/// Every property name gives true here, unlike Unity, which answers from the shader's
		/// properties.
		/// </summary>
		public bool HasProperty(string propertyName) { return true; }
		public int renderQueue = 2000;
		// The shader's tag; headless shaders declare none.
		public string GetTag(string tag, bool searchFallbacks, string defaultValue) { return defaultValue; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		/// <summary>
		/// Any name gives a shader, made and cached on first request, unlike Unity, which returns
		/// null for a shader it can't find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		/// <summary>
		/// Each texture reports 64 by 64 unless these fields are set, unlike Unity, where the size
		/// comes from the texture itself.
		/// </summary>
		public int width = 64, height = 64;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		// A unit cube around the object, scaled with it; BoxCollider has its own size.
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!enabled || !bounds.IntersectRay(ray, out d) || d > distance) return false;
			// The normal always points back along the ray here, unlike Unity, which reports the
			// normal of the surface that was hit.
			hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
			return true;
		}
	}
	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}

	public sealed class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[NonSerialized] bool m_playing;
		[NonSerialized] float m_started;
		internal override void EngineEnable() { if (playOnAwake) Play(false); }
		// Plays nothing; a system that doesn't loop is alive for its duration.
		public bool isPlaying { get { return m_playing && (loop || Time.time - m_started < duration); } }
		public bool IsAlive() { return isPlaying; }
		/// <summary>
		/// withChildren is ignored and only this system counts, unlike Unity, which also checks
		/// child systems when it is true.
		/// </summary>
		public bool IsAlive(bool withChildren) { return isPlaying; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { Each(withChildren, p => { p.m_playing = true; p.m_started = Time.time; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Each(withChildren, p => p.m_playing = false); }
		public void Clear() { }
		void Each(bool withChildren, Action<ParticleSystem> a)
		{
			if (!withChildren) { a(this); return; }
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
		}
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode;
		public static Color fogColor;
		public static float fogDensity, fogStartDistance, fogEndDistance, haloStrength, flareStrength;
		public static Color ambientLight;
		public static Material skybox;
		static RenderSettings() { Reset(); }
		internal static void Reset()
		{
			fog = false; fogMode = FogMode.ExponentialSquared; fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogDensity = 0.01f; fogStartDistance = 0f; fogEndDistance = 300f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); haloStrength = 0.5f; flareStrength = 1f; skybox = null;
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	// No GUI is drawn; a button reads as pressed when a touch ends on it.
	public static class GUI
	{
		public static int depth;
		// True in the frame a touch ends inside the rectangle (GUI space: y down from the top of the screen).
		public static bool Button(Rect position, string text)
		{
			foreach (Touch t in Input.touches)
			{
				float x = t.position.x, y = Screen.height - t.position.y;
				if (t.phase == TouchPhase.Ended && x >= position.x && x <= position.x + position.width && y >= position.y && y <= position.y + position.height) return true;
			}
			return false;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Plain fields that any code may set, unlike Unity, where width and height are read-only
		/// and report the real display.
		/// </summary>
		public static int width = 1024, height = 768;
		internal static void Reset() { width = 1024; height = 768; }
	}

	// The project's quality levels (Unity's defaults), the device starting on "Good".
	public static class QualitySettings
	{
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Math.Max(0, Math.Min(index, names.Length - 1)); }
		internal static void Reset() { level = 3; }
	}
}
