/*
 * Awake caches the Character, and Start raises NpcReadyEvent for whatever subscribed before it.
 * Each Update resets aiPriorityIndex to 0 before running every linked behaviour in sorted order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a character's ArtificialIntelligence behaviours, highest priorityIndex first, so one that
/// prioritizes itself pauses those below it for that frame.
/// </summary>
public class Npc : MonoBehaviour
{
    public delegate void NpcDelegate();
    public event NpcDelegate NpcReadyEvent;

    public Character character;
    public int aiPriorityIndex;

    private List<ArtificialIntelligence> _aiBehaviors = new List<ArtificialIntelligence>();

    private void Awake()
    {
        character = GetComponent<Character>();
    }

    private void Start()
    {
        if (NpcReadyEvent != null) NpcReadyEvent();
    }

    private void Update()
    {
        aiPriorityIndex = 0;

        for (int i = 0; i < _aiBehaviors.Count; i++)
            _aiBehaviors[i].UpdateAI();
    }

    public void LinkAiBehavior(ArtificialIntelligence aiBehavior)
    {
        _aiBehaviors.Add(aiBehavior);
        // Re-sorting on each link keeps descending priorityIndex: priorities 1, 5 and 3 run as 5,
        // 3, 1. List.Sort is not stable, so equal priorities may swap.
        _aiBehaviors.Sort((a, b) => b.priorityIndex.CompareTo(a.priorityIndex));
    }

    public void UnlinkAiBehavior(ArtificialIntelligence aiBehavior)
    {
        _aiBehaviors.Remove(aiBehavior);
    }

    public bool IsFlagSet(string flagName)
    {
        return GetComponent<WorldObject>().playerData.flags.Contains(flagName);
    }
}
