/*
 * Plays the hero's queued clips one after another, then a follow-up clip, and through Update
 * returns the state to move to once done. The queue is consumed from the front as each clip
 * starts. animDoneCallback advances it, and IsAnimFinished and GetTimeLeft let other code follow
 * progress. Leaving for a different state clears the queue, but followUpAnimName and
 * stateAfterAnimFinished keep their values.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroStateAnimPlay : HeroState
{
    private bool animFinished = false;
    
    public List<string> animQueue = new List<string>();
    public string followUpAnimName = string.Empty;
    public int stateAfterAnimFinished = HeroStateID.NONE;
    
    private string currentAnim = string.Empty;
    
    public HeroStateAnimPlay(HeroFSM parent)
        : base(parent, HeroStateID.AnimPlay)
    {
    }
    
    public override void OnEnter(int previousState)
    {
        // An empty queue finishes the state at once and goes straight to the follow-up.
        if (!playFirstAnimInQueue())
        {
            animFinished = true;
            playFollowUpAnim();
        }
        else
        {
            animFinished = false;
        }
        
    }

    public override int Update()
    {
        if (animFinished && stateAfterAnimFinished != HeroStateID.NONE)
        {
            return stateAfterAnimFinished;
        }
        return HeroStateID.NONE;
    }

    public override void OnExit(int nextState)
    {
        if (nextState != HeroStateID.AnimPlay)
        {
            animQueue.Clear();
        }
        
        
    }
    
    public override void animDoneCallback(string animName)
    {
        // Once finished, further clip ends are ignored, so the follow-up plays only once.
        if (!animFinished)
        {
            if (animQueue.Count > 0)
            {
                if(!playFirstAnimInQueue())
                {
                    playFollowUpAnim();
                    animFinished = true;
                }
               
            }
            else
            {
                playFollowUpAnim();
                animFinished = true;
            }
            
        }
    }
    
    /// <summary>
    /// An unplayable head entry is not skipped here: it stays in the queue, false is returned, and
    /// the caller moves on to the follow-up.
    /// </summary>
    private bool playFirstAnimInQueue()
    {
        if (animQueue.Count > 0)
        {
            string anim = animQueue[0];
            if (anim != null && anim.Length > 0 && parentController.animPlayer[anim] != null)
            {
                currentAnim = anim;
                
                parentController.animPlayer.PlayAnim(currentAnim, 0.0f, 1.0f);
                animFinished = false;
                animQueue.RemoveAt(0);
                
                return(true);
            }
        }
        return(false);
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
    /// Returns zero outside this state; otherwise it adds the full lengths of the non-looping
    /// queued clips to what remains of the current clip. currentAnim is never reset on entry, so it
    /// can still name a clip from an earlier visit.
    /// </summary>
    public float GetTimeLeft()
    {
        if (parentController.heroFSM.GetCurrentStateID() != HeroStateID.AnimPlay)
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
        
        if (parentController.animPlayer.jointAnimation[currentAnim].wrapMode != WrapMode.Loop)
        {
            timeLeft += parentController.animPlayer[currentAnim].length - parentController.animPlayer[currentAnim].time;
        }
        
        return timeLeft;
    }
}
