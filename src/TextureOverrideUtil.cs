using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This utility script allows objects to be overridden with new textures.
/// There is a class for setting the override, then a few functions to allow those
/// overrides to be processed on specific objects or kicked off as a coroutine (so texture can be asynchronously loaded)
/// </summary>
public class TextureOverrideUtil
{
	/// <summary>
	/// The override class is used to set up texture overrides for specific 
	/// gameObjects.  
	/// </summary>
	[System.Serializable]
	public class TextureOverride
	{
		/// <summary>
		/// This is actually set into the class after it's constructed
		/// </summary>
		[HideInInspector]
		public Texture	texture = null;
		
		/// <summary>
		/// the texture enumeration into the texture database
		/// </summary>
		public string	textureEnum = string.Empty;
		
		/// <summary>
		/// The gameobject name we will search for and apply this to
		/// </summary>
		public string	gameObjectName = string.Empty;
		
		/// <summary>
		/// This is the material property we'll be setting with the texture (try _MainTexture, _BumpMap or _Mask)
		/// </summary>
		public string	materialProperty = string.Empty;
	} // end texture override
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Searches the target object hierarchy and applies the softcoded overrides
	/// </summary>
	/// <param name='target'>
	/// The top level object to search the hierarchy below
	/// </param>
	/// <param name='overrides'>
	/// A class of overrides to search the above tree and process (so the objects listed get the listed texture overrides)
	/// </param>
	public static void ProcessTextureRequestsOnObject( GameObject target, List<TextureOverride> overrides )
	{	
		List<string> names = new List<string>();
		//	build an array of the names
		foreach( TextureOverride request in overrides )
		{
			// Empty names are skipped and duplicates dropped, so each name is searched once. An
			// override with an empty gameObjectName is never applied.
			if( request.gameObjectName.Length > 0 && names.Contains( request.gameObjectName ) == false )
			{
				names.Add( request.gameObjectName );
			}
		}
		
		//	search
		GameObject[] result = HierarchyTraversalUtil.SearchHierarchy( names.ToArray(), target );
		// SearchHierarchy returns one object per name, so only the first depth-first match gets
		// the texture, even when several objects share that name.
		foreach( TextureOverride over in overrides )
		{
			foreach( GameObject o in result )
			{
				if( o != null && o.name == over.gameObjectName )
				{
					// This path loads nothing and applies whatever over.texture already holds.
					ApplyOverrideToObject( over, o );
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// This is the same ProcessTextureRequestsOnObject function, but as a coroutine.
	/// This allows textures to be asynchronously loaded.
	/// </summary>
	/// <returns>
	/// Enumerator needed for the coroutine.
	/// </returns>
	/// <param name='target'>
	/// The topmost target object to search the hierarchy under
	/// </param>
	/// <param name='overrides'>
	/// The overrides needed.  This must be copied because this will be running as a coroutine 
	/// </param>
	public static IEnumerator ProcessTextureRequestsOnObjectAsynch( GameObject target, 
																	List<TextureOverride> overrides,
																	MonoBehaviour controller,
																	List<DataBundleRecordHandle<TextureDatabaseEntry>> handleList )
	{
		List<string> targetNames = new List<string>();
		//	build an array of the names
		foreach( TextureOverride request in overrides )
		{
			if( request.gameObjectName.Length > 0 && targetNames.Contains( request.gameObjectName ) == false )
			{
				targetNames.Add( request.gameObjectName );
			}
		}
		
		//search for names quickly
		GameObject[] foundObjects = HierarchyTraversalUtil.SearchHierarchy( targetNames.ToArray(), target );

		//pool overrides so we can do one texture load per frame, but still do as many texture loads as we need
		List< List<TextureOverride> > textureSortedOverrides = new List< List<TextureOverride> >();
		
		//put overrides into buckets
		foreach( TextureOverride request in overrides )
		{
			// Groups overrides by textureEnum in order of first appearance, so each texture is
			// loaded once. Example: enums A, B, A give buckets [A, A] and [B].
			bool found = false;
			foreach( List<TextureOverride> texList in textureSortedOverrides )
			{
				if( texList.Count > 0 && texList[0].textureEnum == request.textureEnum )
				{
					found = true;
					texList.Add( request );
					break;
				}
			}
			
			if( !found )
			{
				textureSortedOverrides.Add( new List<TextureOverride>() );
				textureSortedOverrides[ textureSortedOverrides.Count - 1 ].Add( request );
			}
		}
		
		//apply overrides from pooled specifications
		for( int index = 0; index < textureSortedOverrides.Count; ++index )
		{
			// Buckets run one after another, and each waits for its texture to load before the
			// next starts.
			yield return controller.StartCoroutine( LoadTextureAndApply( textureSortedOverrides[index], target, foundObjects, handleList ) );
		}
	}
	
	/// <summary>
	/// Loads a single texture as a coroutine and applies it to all objects in the override list
	/// </summary>
	/// <returns>
	/// The generic enumerator for completion
	/// </returns>
	/// <param name='overrides'>
	/// A list of overrides to apply to all gameobjects that match in the overrides (all overrides in this list should be the same texture type)
	/// </param>
	/// <param name='target'>
	/// Target top-level object for gameobjects to be matched against names under it
	/// </param>
	/// <param name='foundObjects'>
	/// An array of found objects that are filtered to only match the over's  
	/// </param>
	private static IEnumerator LoadTextureAndApply( List<TextureOverride> overrides, 
													GameObject target, 
													GameObject[] foundObjects,
													List<DataBundleRecordHandle<TextureDatabaseEntry>> handleList )
	{
		// Any null or empty input makes this do nothing and load nothing.
		if( overrides != null && overrides.Count > 0 && target != null && foundObjects != null )
		{
			bool textureUsed = false;
			// Every override in the bucket shares this enum, so the first one names the texture
			// for all.
			DataBundleRecordHandle<TextureDatabaseEntry> textureEntry = new DataBundleRecordHandle<TextureDatabaseEntry>( TextureDatabase.instance.mTextureTable, overrides[0].textureEnum );
			
			//wait for it to load
			while( !textureEntry.IsLoaded )
			{
				// Checks once per frame until the entry reports it is loaded.
				yield return null;
			}
			
			//apply
			if( textureEntry.Data != null && textureEntry.Data.texture != null )
			{
				foreach( TextureOverride over in overrides )
				{
					foreach( GameObject o in foundObjects )
					{
						if( o != null && o.name == over.gameObjectName )
						{
							//apply texture and maintain referrence
							over.texture = textureEntry.Data.texture;
							textureUsed |= ApplyOverrideToObject( over, o );
							// Cleared right after use so the shared override never holds the
							// texture. The handle kept in handleList is what keeps the texture
							// alive.
							over.texture = null;
							break;
						}
					}
				}
			}
			else
			{
				Debug.LogError( "Texture entry for " + overrides[0].textureEnum +" was not found in the Texture Database." );
			}
			
			//hang onto the handle until the texture is no loner needed
			if( textureUsed )
			{
				// From here on handleList owns the handle. A handle whose texture was applied
				// nowhere is disposed at once.
				handleList.Add( textureEntry );
			}
			else
			{
				textureEntry.Dispose();
			}
		}
	}
	
	/// <summary>
	/// Returns true only when the property exists and the texture was set. A missing renderer,
	/// material or property is logged as an error and returns false.
	/// </summary>
	private static bool ApplyOverrideToObject( TextureOverride texture, GameObject target )
	{
		// A null target returns false without logging.
		if( target != null ) 
		{
			if( target.renderer != null && target.renderer.material != null )
			{
				if( target.renderer.material.HasProperty( texture.materialProperty ) )
				{
					// Reading renderer.material gives this renderer its own material instance.
					// Other objects sharing the original material keep their texture.
					target.renderer.material.SetTexture( texture.materialProperty, 
														texture.texture );
					
					//if we're here, the texture was processed
					return true;
				}
				else
				{
					Debug.LogError( target.name +"'s material does not have property "+ texture.materialProperty );
				}
			}
			else
			{
				Debug.LogError( target.name + " is missing a renderer or a material." );
			}
		}
	
		return false;
	}
} //end class
