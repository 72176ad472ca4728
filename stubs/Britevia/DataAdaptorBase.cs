// Stands in for the Britevia UI framework's data adaptor: binds a data object to the widgets of a list item.
using UnityEngine;

public abstract class DataAdaptorBase : MonoBehaviour
{
	public abstract void SetData(object data);
}
