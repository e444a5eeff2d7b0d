/*
 * Base component for NPC behaviours that run only while several conditions hold. It links itself
 * to its Npc when the Npc raises its ready event, then runs OnStart and OnRefresh. An outside
 * caller drives UpdateAI, which disables the behaviour when a condition fails, refreshes it when
 * it comes back, and then calls OnUpdate.
 */
using UnityEngine;


public class ArtificialIntelligence : MonoBehaviour
{
    public int priorityIndex;
    public string flagName;

    protected Npc npc;

    protected bool isActive;
    protected bool antifreeze;
    bool _disabled;
    bool _softDisabled;

    protected Character character { get { return npc.character; } }

    void Awake()
    {
        npc = GetComponent<Npc>();
        isActive = false;
        antifreeze = false;
        _disabled = false;
        _softDisabled = false;

        npc.NpcReadyEvent += OnNpcReady;
    }

    void OnNpcReady()
    {
        // Unsubscribing first means a second ready event cannot link this behaviour twice.
        npc.NpcReadyEvent -= OnNpcReady;
        npc.LinkAiBehavior(this);
        OnStart();
        OnRefresh();
    }

    public void UpdateAI()
    {
        // A priorityIndex below the npc's current aiPriorityIndex loses; any failed condition is a
        // full disable that clears isActive.
        if (priorityIndex < npc.aiPriorityIndex ||
            (!StringUtils.IsEmpty(flagName) && !npc.IsFlagSet(flagName)) ||
            (!antifreeze && character.movementFrozen) ||
            character.isFollowing)
        {
            Disable(true);
            return;
        }

        if (_disabled)
        {
            // Refreshes after a full disable, or after a soft disable that left isActive set.
            if (!_softDisabled ||
                _softDisabled && isActive)
            {
                OnRefresh();
            }

            _softDisabled = false;
            _disabled = false;
        }

        OnUpdate();
    }

    public void Disable(bool deactivate)
    {
        // A soft disable on a behaviour that is already disabled is ignored, so it cannot turn a
        // full disable into a soft one.
        if (_disabled && !deactivate)
        {
            return;
        }

        _disabled = true;

        if (deactivate)
        {
            isActive = false;
            _softDisabled = false;
        }
        else
        {
            _softDisabled = true;
        }
    }

    protected void Prioritize()
    {
        // Raises the npc's threshold, so behaviours with a lower priorityIndex fail the priority
        // check in UpdateAI.
        npc.aiPriorityIndex = priorityIndex;
    }

    void OnDestroy()
    {
        // Skips teardown and unlinking when the npc's character is already null.
        if (npc.character == null)
        {
            return;
        }

        Destructor();
        npc.UnlinkAiBehavior(this);
    }

    protected virtual void OnStart() {}
    protected virtual void OnRefresh() {}
    protected virtual void OnUpdate() {}
    protected virtual void OnReset() {}
    protected virtual void Destructor() {}
}
