/*
 * Plays a queue of enemy clips in order, optionally letting a non-looping attack or block clip
 * from the previous state finish first, and then plays a follow-up clip. OnEnter reads animQueue,
 * objectsToSpawn, followUpAnimName, stateAfterAnimFinished and finishAnimFirst as they stand, so
 * they must be set before entry. Each clip end arrives through animDoneCallback, which advances
 * the queue. Cinematic objects are instantiated as the clip at their index starts and stay until
 * DestroyLeftoverCinematicObjects. Update returns stateAfterAnimFinished once the queue is done.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyStateAnimPlay : EnemyState
{
    public List<CinematicObjectsToSpawn> objectsToSpawn;

    /// <summary>
    /// Read and consumed on entry: it stays true only while the previous clip is really playing,
    /// and animDoneCallback clears it when that clip ends.
    /// </summary>
    public bool finishAnimFirst = false;

    private bool animFinished = false;
    private string previousAnim = string.Empty;

    /// <summary>
    /// Counts finished queue clips, not counting a waited-for previous clip, so it equals the
    /// position of the playing clip among the playable entries; spawn entries are matched against
    /// it.
    /// </summary>
    private int animIndex = 0;

    public List<string> animQueue = new List<string>();
    public string followUpAnimName = string.Empty;
    public int stateAfterAnimFinished = EnemyStateID.NONE;
    
    private string currentAnim = string.Empty;

    private List<GameObject> mSpawnedObjects = new List<GameObject>();

    public EnemyStateAnimPlay(EnemyFSM parent)
        : base(parent, EnemyStateID.AnimPlay)
    {
    }

    public override void OnEnter(int previousState)
    {
        // Reset on each entry, since the FSM keeps and reuses this one state object.
        animIndex = 0;
        previousAnim = null;
        currentAnim = string.Empty;

        if (finishAnimFirst)
        {
            previousAnim = GetPreviousAnim(previousState);
            // Only a clip still playing that doesn't loop will end and start the queue.
            finishAnimFirst = previousAnim != null && parentController.animPlayer.IsPlaying(previousAnim) && parentController.animPlayer[previousAnim].wrapMode != WrapMode.Loop;
            if (finishAnimFirst)
            {
                animFinished = false;
                currentAnim = previousAnim;
            }
        }
        if (!finishAnimFirst)
        {
            if (!PlayFirstAnimInQueue())
            {
                // With nothing playable queued, the state counts as finished at once and goes
                // straight to the follow-up.
                animFinished = true;
                playFollowUpAnim();
            }
            else
            {
                animFinished = false;
            }
        }
    }

    /// <summary>
    /// With no target state set, this keeps returning NONE even after the clips end.
    /// </summary>
    public override int Update()
    {
        if (animFinished && stateAfterAnimFinished != EnemyStateID.NONE)
        {
            return stateAfterAnimFinished;
        }
        return EnemyStateID.NONE;
    }

    public override void OnExit(int nextState)
    {
        // Re-entering this same state keeps the queue and spawn list.
        if (nextState != EnemyStateID.AnimPlay)
        {
            animQueue.Clear();
            objectsToSpawn = null;
        }
    }

    private string GetPreviousAnim(int previousState)
    {
        if (previousState == EnemyStateID.Attack)
        {
            return parentEnemyFSM.getAttackState().GetCurrentAttackAnimName();
        }
        else if (previousState == EnemyStateID.Block)
        {
            return parentEnemyFSM.getBlockState().GetCurrentBlockAnim();
        }
        return null;
    }
    
    private bool PlayFirstAnimInQueue()
    {
        if (animQueue.Count > 0)
        {
            string anim = animQueue[0];
            if (anim != null && anim.Length > 0 && parentController.animPlayer[anim] != null)
            {
                currentAnim = anim;
                parentController.animPlayer.PlayAnim(currentAnim, 0.0f);
                
                CheckForSpawningObjects();

                animQueue.RemoveAt(0);

                return true;
            }
            // An entry with no clip is passed over so the rest of the queue still plays.
            animQueue.RemoveAt(0);
            return PlayFirstAnimInQueue();
        }
        return false;
    }

    private void CheckForSpawningObjects()
    {
        // Only the head entry is tested, so entries must be sorted by animIndexToSpawnAt; an entry
        // whose index has already passed stays at the head and holds back the rest. Example: with
        // indexes 0, 0, 2, two objects spawn as the first clip starts and the third spawns as the
        // third clip starts.
        if (objectsToSpawn == null || objectsToSpawn.Count == 0 || objectsToSpawn[0].animIndexToSpawnAt != animIndex)
        {
            return;
        }

        CinematicObjectsToSpawn info = objectsToSpawn[0];

        // An entry with a null prefab still uses up its place.
        if (info.obj != null)
        {
            mSpawnedObjects.Add(GameObject.Instantiate(info.obj) as GameObject);
        }

        objectsToSpawn.RemoveAt(0);

        CheckForSpawningObjects();
    }
    
    /// <summary>
    /// Any clip end advances the queue, whatever its name. Once the queue is spent, each further
    /// end, including the follow-up's own, replays the follow-up.
    /// </summary>
    public override void animDoneCallback(string animName)
    {
        if (!finishAnimFirst)
        {
            animIndex++;
        }
        else
        {
            finishAnimFirst = false;
        }

        if (!PlayFirstAnimInQueue())
        {
            playFollowUpAnim();
            animFinished = true;
        }
        
    }
    
    private void playFollowUpAnim()
    {
        if (followUpAnimName != null && followUpAnimName.Length > 0 && parentController.animPlayer[followUpAnimName] != null)
        {
            currentAnim = followUpAnimName;
            parentController.animPlayer.PlayAnim(followUpAnimName);
        }
    }
    
    public bool IsAnimFinished()
    {
        return animFinished;
    }
    
    /// <summary>
    /// Returns zero outside this state. Otherwise it sums the full lengths of the non-looping
    /// queued clips and the remainder of the current one, and looping clips add nothing. Example: a
    /// queued 2.0 clip plus a current 1.5 clip at time 0.5 gives 3.0.
    /// </summary>
    public float GetTimeLeft()
    {
        if (parentController.enemyFSM.GetCurrentStateID() != EnemyStateID.AnimPlay)
        {
            return 0.0f;
        }
        
        float timeLeft = 0.0f;
        
        if (animQueue.Count > 0)
        {
            foreach (string animName in animQueue)
            {
                if (parentController.animPlayer.jointAnimation[animName].wrapMode != WrapMode.Loop)
                {
                    timeLeft += parentController.animPlayer[animName].length;
                }
            }
        }
        
        if (parentController.animPlayer[currentAnim] != null && parentController.animPlayer.jointAnimation[currentAnim].wrapMode != WrapMode.Loop)
        {
            timeLeft += parentController.animPlayer[currentAnim].length - parentController.animPlayer[currentAnim].time;
        }
        
        return timeLeft;
    }

    /// <summary>
    /// Spawned objects outlive the state and are removed only here; ones already destroyed
    /// elsewhere compare equal to null and are passed over.
    /// </summary>
    public void DestroyLeftoverCinematicObjects()
    {
        foreach (var m in mSpawnedObjects)
        {
            if (m != null)
            {
                GameObject.Destroy(m);
            }
        }

        mSpawnedObjects.Clear();
    }
}
