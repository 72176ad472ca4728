// Engine stand-in (Unity 3.x/4.x, headless): Resources.Load reads prefabs, clips, materials and textures from <dataPath>/Resources/<path>.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class AssetLoader
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static void Clear() { cache.Clear(); }

		internal static Object Load(string path, Type type)
		{
			Object asset;
			if (!cache.TryGetValue(path, out asset) || Object.IsNull(asset))
			{
				string file = Path.Combine(Engine.DataPath, "Resources", path + ".json");
				// A missing file gives a placeholder object of the asked type, whereas Unity's
				// Resources.Load returns null when no asset is found at the path.
				if (!File.Exists(file)) return Placeholder(path, type);
				try
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
						asset = Parse(doc.RootElement);
				}
				catch (Exception e) { Debug.LogError("Resources.Load(" + path + "): " + e.Message); return null; }
				cache[path] = asset;
			}
			if (type.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)asset).GetComponent(type);
			return null;
		}

		// Missing art: a blank object of the asked type named after the path's last part.
		static Object Placeholder(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object o;
			if (cache.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Template(() => new GameObject(name));
				o = type == typeof(Object) || type == typeof(GameObject) ? go : (type == typeof(Transform) ? go.transform : Template(() => go.AddComponent(type)));
			}
			else if (type == typeof(Material)) o = new Material((Shader)null) { name = name };
			else { o = (Object)Engine.New(type); o.name = name; }
			return cache[key] = o;
		}
		static T Template<T>(Func<T> make)
		{
			bool wasCreatingTemplate = Engine.creatingTemplate;
			Engine.creatingTemplate = true;
			try { return make(); }
			finally { Engine.creatingTemplate = wasCreatingTemplate; }
		}

		static Object Parse(JsonElement root)
		{
			JsonElement e;
			if (root.TryGetProperty("clip", out e)) return ParseClip(e);
			if (root.TryGetProperty("material", out e)) return ParseMaterial(e);
			if (root.TryGetProperty("texture", out e))
				return new Texture { name = Str(e, "name", ""), width = (int)Num(e, "width", 64), height = (int)Num(e, "height", 64) };
			return Template(() =>
			{
				var pending = new List<KeyValuePair<Component, JsonElement>>();
				GameObject go = Build(root, null, pending);
				foreach (var p in pending) SetFields(p.Key, p.Value, go);
				return go;
			});
		}

		static GameObject Build(JsonElement e, GameObject parent, List<KeyValuePair<Component, JsonElement>> pending)
		{
			var go = new GameObject(Str(e, "name", "GameObject")) { tag = Str(e, "tag", "Untagged") };
			JsonElement v;
			if (e.TryGetProperty("active", out v)) go.activeSelf = v.GetBoolean();
			if (parent != null) go.transform.SetParentRaw(parent.transform);
			if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out v)) go.transform.localRotation = (Quaternion)Convert(v, typeof(Quaternion), null);
			if (e.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), null);
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement ce in v.EnumerateArray())
				{
					string typeName = Str(ce, "type", "");
					Type t = ResolveType(typeName);
					if (t == null) { Debug.LogWarning("Prefab " + go.name + ": unknown component type " + typeName); continue; }
					if (t == typeof(Transform)) continue;
					Component c = go.AddComponent(t);
					if (c is Animation) SetupAnimation((Animation)c, ce);
					JsonElement f;
					if (ce.TryGetProperty("fields", out f)) pending.Add(new KeyValuePair<Component, JsonElement>(c, f));
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) Build(child, go, pending);
			return go;
		}

		static void SetupAnimation(Animation a, JsonElement e)
		{
			JsonElement v;
			if (e.TryGetProperty("clips", out v))
				foreach (JsonElement c in v.EnumerateArray())
				{
					AnimationClip clip = c.ValueKind == JsonValueKind.String ? (AnimationClip)Resources.Load(c.GetString(), typeof(AnimationClip)) : ParseClip(c);
					if (clip != null) a.AddClip(clip, clip.name);
				}
			if (e.TryGetProperty("clip", out v) && v.ValueKind == JsonValueKind.String) a.clip = a.GetClip(v.GetString());
			if (e.TryGetProperty("playAutomatically", out v)) a.playAutomatically = v.GetBoolean();
			if (e.TryGetProperty("wrapMode", out v)) a.wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), v.GetString(), true);
		}

		static AnimationClip ParseClip(JsonElement e)
		{
			var clip = new AnimationClip { name = Str(e, "name", ""), length = (float)Num(e, "length", 0), frameRate = (float)Num(e, "frameRate", 30) };
			JsonElement v;
			if (e.TryGetProperty("wrapMode", out v)) clip.wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), v.GetString(), true);
			if (e.TryGetProperty("events", out v))
				foreach (JsonElement ev in v.EnumerateArray())
					clip.AddEvent(new AnimationEvent
					{
						time = (float)Num(ev, "time", 0), functionName = Str(ev, "functionName", ""), stringParameter = Str(ev, "stringParameter", ""),
						intParameter = (int)Num(ev, "intParameter", 0), floatParameter = (float)Num(ev, "floatParameter", 0)
					});
			return clip;
		}

		static Material ParseMaterial(JsonElement e)
		{
			var m = new Material((Shader)null) { name = Str(e, "name", "") };
			JsonElement v;
			if (e.TryGetProperty("shader", out v)) m.shader = Shader.Find(v.GetString());
			if (e.TryGetProperty("color", out v)) m.color = (Color)Convert(v, typeof(Color), null);
			return m;
		}

		static string Str(JsonElement e, string key, string def) { JsonElement v; return e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : def; }
		static double Num(JsonElement e, string key, double def) { JsonElement v; return e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetDouble() : def; }

		internal static Type ResolveType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			for (int pass = 0; pass < 2 && t == null; pass++)
			{
				if (pass == 1 && Assembly.GetEntryAssembly() != null)
					foreach (AssemblyName r in Assembly.GetEntryAssembly().GetReferencedAssemblies())
						try { Assembly.Load(r); } catch (Exception) { }
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					if ((t = a.GetType(name) ?? a.GetType("UnityEngine." + name)) != null && typeof(Component).IsAssignableFrom(t)) break;
					else t = null;
			}
			return types[name] = t;
		}

		// Public fields, [SerializeField] private fields, or settable properties.
		static void SetFields(object target, JsonElement fields, GameObject root)
		{
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				try
				{
					FieldInfo f = null;
					for (Type t = target.GetType(); t != null && f == null; t = t.BaseType)
					{
						f = t.GetField(p.Name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						// Private fields need [SerializeField], as in Unity, but public fields
						// marked [NonSerialized] are still set here, while Unity's serializer
						// skips them.
						if (f != null && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) f = null;
					}
					if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, root)); continue; }
					// Unity's serializer never writes properties; here a public settable property
					// of that name is set when no field matches.
					PropertyInfo pi = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
					if (pi != null && pi.CanWrite) { pi.SetValue(target, Convert(p.Value, pi.PropertyType, root)); continue; }
					Debug.LogWarning("Prefab field " + p.Name + " not found on " + target.GetType().Name);
				}
				catch (Exception e) { Debug.LogWarning("Prefab field " + p.Name + " of " + target.GetType().Name + ": " + e.Message); }
			}
		}

		static float[] Floats(JsonElement v) { return v.EnumerateArray().Select(x => (float)x.GetDouble()).ToArray(); }

		static object Convert(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal))
				return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t == typeof(Vector2)) { float[] a = Floats(v); return new Vector2(a[0], a[1]); }
			if (t == typeof(Vector3)) { float[] a = Floats(v); return new Vector3(a[0], a[1], a.Length > 2 ? a[2] : 0f); }
			if (t == typeof(Color)) { float[] a = Floats(v); return new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1f); }
			if (t == typeof(Rect)) { float[] a = Floats(v); return new Rect(a[0], a[1], a[2], a[3]); }
			if (t == typeof(Quaternion)) { float[] a = Floats(v); return a.Length == 4 ? new Quaternion(a[0], a[1], a[2], a[3]) : Quaternion.Euler(a[0], a[1], a[2]); }
			if (typeof(Object).IsAssignableFrom(t)) return ObjectRef(v, t, root);
			if (t.IsArray)
			{
				Array a = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in v.EnumerateArray()) a.SetValue(Convert(x, t.GetElementType(), root), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0], root));
				return list;
			}
			if (v.ValueKind == JsonValueKind.Object)
			{
				object o = Engine.New(t);
				SetFields(o, v, root);
				return o;
			}
			throw new FormatException("can't read " + v.GetRawText() + " as " + t.Name);
		}

		// {"ref": "Child/Path"} inside the prefab ("" = its root), {"asset": "resources/path"} or a bare path string.
		static Object ObjectRef(JsonElement v, Type t, GameObject root)
		{
			JsonElement r;
			if (v.ValueKind == JsonValueKind.String) return Resources.Load(v.GetString(), t);
			if (v.TryGetProperty("asset", out r)) return Resources.Load(r.GetString(), t);
			if (v.TryGetProperty("ref", out r))
			{
				Transform tr = root == null ? null : (r.GetString().Length == 0 ? root.transform : root.transform.Find(r.GetString()));
				if (tr == null) throw new FormatException("no object " + r.GetString() + " in the prefab");
				if (t == typeof(GameObject) || t == typeof(Object)) return tr.gameObject;
				return tr.gameObject.GetComponent(t);
			}
			if (t == typeof(AnimationClip)) return ParseClip(v);
			if (t == typeof(Material)) return ParseMaterial(v);
			throw new FormatException("can't read " + v.GetRawText() + " as " + t.Name);
		}
	}
}
