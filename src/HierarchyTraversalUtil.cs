using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script contains the functions for doing a depth-first search of a hiearchy
/// </summary>
public class HierarchyTraversalUtil
{
	/// <summary>
	/// Pairs a search keyword with the object found for it. target stays null until a match is
	/// made.
	/// </summary>
	private class hierarchyResult
	{
		public string name = string.Empty;
		public GameObject target = null;
	};
	
	/// <summary>
	/// Searches the children of the current object for each keyword in the objects array and returns the first matches 
	/// </summary>
	/// <returns>
	/// A matched object for each string in the array passed in
	/// </returns>
	/// <param name='objects'>
	/// An array of search keywords that will be checked against the names of objects in the hierarchy
	/// </param>
	/// <param name='obj'>
	/// The base object we want to search from.  Its own name is checked as well
	/// </param>
	public static GameObject[] SearchHierarchy( string[] objects, GameObject obj )
	{		
		// targets holds the keywords still unmatched. Each one moves to results once its object is
		// found.
		List<hierarchyResult> targets = new List<hierarchyResult>();
		List<hierarchyResult> results = new List<hierarchyResult>();
		
		//setup
		foreach( string currentObject in objects )
		{
			hierarchyResult temp = new hierarchyResult();
			temp.name = currentObject;
			targets.Add( temp );
		}
		
		//find
		RecursiveSearch( ref targets, ref results, obj );
		
		//filter
		GameObject[] filteredResults = new GameObject[objects.Length];
		// The output follows the order of objects, and a keyword with no match leaves null at its
		// index. Example: ["Arm","Leg"] with only Arm present gives [ArmObject, null].
		for( int index = 0; index < objects.Length; ++index )
		{
			foreach( hierarchyResult result in results )
			{
				if( result.name == objects[index] )
				{
					filteredResults[index] = result.target;
					break;
				}
			}
		}
		
		return filteredResults;
	}

	//	RecursiveSearch:  matches the current object against the remaining targets, then searches its children.
	//
	private static void RecursiveSearch( ref List<hierarchyResult> targets, ref List<hierarchyResult> results, GameObject currentObject )
	{
		// An object with an empty name ends its branch, and its children are not searched.
		if( targets.Count == 0 || currentObject == null || currentObject.name == null || currentObject.name.Length == 0 )
			return;

		//note: remove the targets once they are found.
		//This way, the list will keep counting down 
		for( int index = 0; index < targets.Count; ++index )
		{
			// Matching is exact and case-sensitive. Because a matched target is removed, the first
			// object in depth-first order (parent before children) wins. Repeated keywords all
			// match that same object.
			if( targets[index].name == currentObject.name )
			{
				hierarchyResult temp = targets[index];
				temp.target = currentObject;
				targets.RemoveAt(index);
				results.Add(temp);

				//	decrement index to stay on same idx on the for loop
				index--;
			}
		}

		//search children (skip if we already found all our objects
		if( targets.Count > 0 )
		{
			foreach( Transform child in currentObject.transform )
			{
				RecursiveSearch( ref targets, ref results, child.gameObject );
			}
		}
	}

} //end class HierarchyTraversalUtil
