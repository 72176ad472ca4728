/*
 * Helpers that search and modify transform hierarchies: find by name or component, attach or
 * instantiate under a parent, and apply layer, render queue, particle size, alpha, renderer state
 * or bounds across a whole subtree.
 */
using UnityEngine;

public static class PaperDollUtility
{
	// Depth first through the descendants of root (not root itself): the first whose name contains the text.
	public static Transform FindDescendantContainingName(Transform root, string text)
	{
		foreach(Transform child in root)
		{
			if(child.name.Contains(text))
			{
				return child;
			}
			Transform found = FindDescendantContainingName(child, text);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static T[] GetAllComponents<T>(Transform root)
	{
		// The true argument includes inactive objects. The root's own components are part of the
		// result.
		return root.GetComponentsInChildren<T>(true);
	}

	// The first T on the transform or above it.
	public static T GetComponentAncestor<T>(Transform t) where T : Component
	{
		for(; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static void EnableRenderer(Transform root, bool enable)
	{
		foreach(Renderer renderer in GetAllComponents<Renderer>(root))
		{
			renderer.enabled = enable;
		}
	}

	public static void SetActiveAndRenderer(GameObject obj, bool active)
	{
		// Activation and the renderer's enabled flag are separate states, so both are set to
		// match.
		obj.SetActiveRecursively(active);
		EnableRenderer(obj.transform, active);
	}

	public static void DestroyChildren(Transform root)
	{
		foreach(Transform child in root)
		{
			// Destroy takes effect at the end of the frame, so the children stay in the loop while
			// it runs.
			Object.Destroy(child.gameObject);
		}
	}

	// A copy of the prefab under the parent, at the parent's place unless it keeps its world place.
	public static GameObject InstantiateChild(GameObject prefab, Transform parent, bool keepWorldPosition)
	{
		return AttachChild(Object.Instantiate(prefab) as GameObject, parent, keepWorldPosition);
	}

	// The object put under the parent, at the parent's place unless it keeps its world place.
	public static GameObject AttachChild(GameObject child, Transform parent, bool keepWorldPosition)
	{
		// The local values are captured before reparenting because setting parent keeps the world
		// pose and rewrites these values.
		Vector3 localPosition = child.transform.localPosition;
		Quaternion localRotation = child.transform.localRotation;
		Vector3 localScale = child.transform.localScale;
		child.transform.parent = parent;
		if(!keepWorldPosition)
		{
			// Restoring the captured values places the child relative to its new parent as it sat
			// under its old one. For a new instance, these are the prefab's own offsets.
			child.transform.localPosition = localPosition;
			child.transform.localRotation = localRotation;
			child.transform.localScale = localScale;
		}
		return child;
	}

	public static Bounds GetEncapsulatedBounds(Transform root)
	{
		Renderer[] renderers = GetAllComponents<Renderer>(root);
		if(renderers.Length == 0)
		{
			// With no renderers, the result is an empty box at the root's position.
			return new Bounds(root.position, Vector3.zero);
		}
		// The box starts from a real renderer's bounds rather than from zero, so the world origin
		// is not pulled into it.
		Bounds bounds = renderers[0].bounds;
		foreach(Renderer renderer in renderers)
		{
			bounds.Encapsulate(renderer.bounds);
		}
		return bounds;
	}

	public static void SetLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach(Transform child in root)
		{
			SetLayer(child, layer);
		}
	}

	public static void SetRenderQueue(Transform root, int queue)
	{
		foreach(Renderer renderer in GetAllComponents<Renderer>(root))
		{
			// Reading renderer.material gives each renderer its own material copy, so shared
			// materials are left unchanged.
			renderer.material.renderQueue = queue;
		}
	}

	public static void ScaleParticleSystems(Transform root, float scale)
	{
		foreach(ParticleSystem particles in GetAllComponents<ParticleSystem>(root))
		{
			// The change compounds. Scaling by 2 twice leaves particles four times their start
			// size.
			particles.startSize *= scale;
		}
	}

	public static void MaterialColorAlpha(Transform root, float alpha)
	{
		foreach(Renderer renderer in GetAllComponents<Renderer>(root))
		{
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
		}
	}
}
