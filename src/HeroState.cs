/*
 * Base class for hero states: stores the owning HeroFSM and its controller at construction and
 * supplies empty animation callbacks for subclasses to override.
 */
using System;

public class HeroState : SFState
{
    public HeroFSM parentHeroFSM;
    public HeroController parentController;

    public HeroState(HeroFSM parent, int stateID)
        : base(parent, stateID)
    {
        parentHeroFSM = parent;
        parentController = parent.parentController;
    }

    public virtual void animStartedCallback(String animName)
    {
    }

    public virtual void animDoneCallback(String animName)
    {
    }

}
