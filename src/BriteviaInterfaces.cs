/*
 * Declares shared contracts: a struct pairing a sender GameObject with untyped data, and phase and
 * cursor enums whose None is 0. Its interfaces handle named actions and sounds, each returning a
 * bool, and fill an out record array by two string filter keys. Others take custom element data,
 * get and set a context object, and expose a weak self-reference.
 */
using System;
using UnityEngine;

// ---------------------------------------------------------------
//              STATIC CLASSES AND STRUCTURES
// ---------------------------------------------------------------

public struct BriteviaListenerMethodData
{
    public GameObject sender;
    public object data;
}

public enum BriteviaStatePhase
{
    None, Init, Running, Exit
}

public enum BriteviaCursorState
{
    None, Pressed, Held, Released
}

// ---------------------------------------------------------------
//                          INTERFACES
// ---------------------------------------------------------------

public interface IBriteviaActionHandler 
{ 
    bool HandleAction(string action, GameObject sender, object data); 
}

public interface IBriteviaDataSource 
{ 
    void Get_BriteviaData(string dataFilterKey, string dataFilterKeySecondary, out object[] records); 
}

public interface IBriteviaSoundHandler
{
	bool HandleSound(string sound, GameObject sender);
}

public interface IBriteviaElement_DataAdaptor 
{ 
    void SetBriteviaCustomElementData(object data); 
}

public interface IMenuContextBase
{
    object GetMenuContext();

    void SetMenuContext(object context);
}

public interface IWeakable
{
    /// <summary>
    /// A System.WeakReference reaches the object without keeping it from garbage collection.
    /// </summary>
    WeakReference weakSelfReference { get; set; }
}
