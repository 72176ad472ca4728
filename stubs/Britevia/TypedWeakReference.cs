// Stands in for the Britevia UI framework's typed weak reference: ptr is the target while it lives, else null.
using System;

public class TypedWeakReference<T> where T : class
{
	readonly WeakReference m_ref;

	public TypedWeakReference(T target)
	{
		m_ref = new WeakReference(target);
	}

	public T ptr
	{
		get { return m_ref.Target as T; }
	}
}
