using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// BasicAnimPlayer.cs
///
/// Allows you simply add this script to an object, in which you wish to do the following: 
///
/// Spawn at Object: Spawns the Object directly at the position of another object.  Simply use the spawnObject to accomplish this goal.
/// 
/// Attach to Parent: Allows you to attach an object to be a child of a bone on another object.  
/// Use the ObjectToParentTo string to accomplish this goal.  This option is mutually exclusive
/// to the spawnObject operation above.  Parenting is preferential if both ObjectToParentTo and spawnObject are valid.
/// 
/// Trigger Animations.  Will play every animation in the list of animsToPlay in the order they are added, Plays
/// and immediately and Plays the rest of the animations QUEUED order.  
/// 
/// Destroy on Finished with Animations: Simple as it sounds.  If we've finished all of the animations, then we destroy
/// this game object.  
/// 
/// Based on the Destroyer script, but functions much better.  
/// 
/// </summary>
public class BasicAnimPlayer : MonoBehaviour 
{
	//Use these if we are trying to spawn and play an animation over top of an animation.  
	//This is 2 of the 3 currently viable options for the EP5 Hero Spawn Bed.  
    public string objectToParentTo;
    public string objectToSpawnOn;
    
	public List<string> animsToPlay;
    public bool destroyOnAnimsFinished = false;
    
#region RequiredComponents
	private Animation animPlayer;
#endregion
	
	/// <summary>
	/// Runs once before the first Update, so the queue is already playing when Update first checks
	/// isPlaying.
	/// </summary>
	void Start () 
	{
		//GetAnimator
		GetAnimPlayer();
		//Parent if Destired
        if (objectToParentTo != null && objectToParentTo.Length > 0)
        {
            // A non-empty parent name wins, and objectToSpawnOn is then ignored entirely.
            AttachToBoneIfNeeded();
        }
        //Else only move
        else if (objectToSpawnOn != null && objectToSpawnOn.Length > 0)
        {
            MoveToObject();
        }
		//Play Anims that we wouldlike 
		SetUpAnimsToPlay();
	}
	
	void Update () 
	{
        // If there is no Animation component, or Start played no clip, this destroys the object on
        // its first Update.
        if (destroyOnAnimsFinished && (animPlayer == null || !animPlayer.isPlaying))
        {
            Destroy(gameObject);
        }
	}
	
	//Grabs the Animation so we can Play it.  It will 
	//be null if it does not exist.
	private void GetAnimPlayer()
	{
		animPlayer = gameObject.GetComponent(typeof(Animation)) as Animation;
	}

	//Pretty simple method.  Set the First to play.  Queue the rest.  
	private void SetUpAnimsToPlay()
	{
		bool first = true;
		if(animsToPlay != null)
		{
			// This loop empties animsToPlay during Start. The first invalid entry (null, empty, or
			// no such clip) clears the list, so every name after it is dropped rather than
			// skipped.
			while(animsToPlay.Count > 0)
			{
				string animName = animsToPlay[0];
				if(animName != null && animName.Length > 0 && animPlayer != null && animPlayer[animName] != null)
				{
					//Play first
					if(first )
					{
						animPlayer.Play(animName);
						first = false;
					}
					//    Then Queue the Rest
					else
					{
						// CompleteOthers makes each clip wait until everything before it has
						// finished, so clips play in list order.
						animPlayer.PlayQueued(animName,QueueMode.CompleteOthers);
					}
					animsToPlay.RemoveAt(0);
				}
				else
				{
					animsToPlay.Clear();
				}
			}
		}
	}
	
	//Attaches/Parents to the GameObject.  it will set it's localPosition to be zero and localRotation to be identity.
	private void AttachToBoneIfNeeded()
	{
		if (objectToParentTo != null)
        {
            // GameObject.Find matches by name among active objects only. If nothing matches, the
            // object stays where it spawned.
            GameObject obj = GameObject.Find(objectToParentTo);
            if (obj != null)
            {
                // attach it.
                gameObject.transform.parent = obj.transform;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localRotation = Quaternion.identity;
            }
        }
	}
	
    //Move to the object by world space.  (basically moves on top of the object world position and local rotation)
    private void MoveToObject()
    {
        if (objectToSpawnOn != null)
        {
            GameObject obj = GameObject.Find(objectToSpawnOn);
            if (obj != null)
            {
                // World position and rotation are copied once with no parenting, so the object
                // does not follow the target afterwards.
                gameObject.transform.position = obj.transform.position;
                gameObject.transform.rotation = obj.transform.rotation;
            }
        }
    }
}
