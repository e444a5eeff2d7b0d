using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    static AudioSource Source(AudioClip clip)
    {
        foreach (AudioSource source in Game.Session.gameCamera.transform.parent.GetComponents<AudioSource>())
            if (source.clip == clip && source.isPlaying)
                return source;
        return null;
    }

    [Fact]
    public void ASoundEmitterFallsOffWithDistanceAndFadesOut()
    {
        Host.Start(Scenes.Meadow);
        AudioClip clip = AudioClip.Create("bell", 600, 1, 60, false);
        GameObject bell = new GameObject("bell");
        bell.transform.position = new Vector3(4, 0, 0);
        SoundEmitter emitter = bell.AddComponent<SoundEmitter>();
        emitter.sfx = new AudioClipVolPit { clip = clip };
        emitter.maxDistance = 10;

        emitter.EmitSound();
        Host.Run(2);
        AudioSource first = Source(clip);
        Assert.Equal(0.6f * 0.5f, first.volume, 3);

        bell.transform.position = new Vector3(11, 0, 0);
        Host.Run(2);
        Assert.Equal(0f, first.volume);

        emitter.EmitSound();
        Host.Run(30);
        Assert.True(first == null);
        AudioSource second = Source(clip);
        Object.Destroy(bell);
        Host.Run(30);
        Assert.True(second == null);
    }

    class ObservedBehaviour : ArtificialIntelligence
    {
        public bool prioritize;
        public int starts, refreshes, updates;

        public bool active
        {
            set { isActive = value; }
        }

        protected override void OnStart() { starts++; }
        protected override void OnRefresh() { refreshes++; }

        protected override void OnUpdate()
        {
            updates++;
            if (prioritize) Prioritize();
        }
    }

    static ObservedBehaviour[] Npc(params int[] priorities)
    {
        GameObject gameObject = new GameObject("npc");
        gameObject.SetActive(false);
        gameObject.AddComponent<SpriteRenderer>();
        gameObject.AddComponent<WorldObject>();
        gameObject.AddComponent<Character>().definition = new CharacterDefinition();
        gameObject.AddComponent<Npc>();
        ObservedBehaviour[] behaviours = new ObservedBehaviour[priorities.Length];
        for (int i = 0; i < priorities.Length; i++)
        {
            behaviours[i] = gameObject.AddComponent<ObservedBehaviour>();
            behaviours[i].priorityIndex = priorities[i];
        }
        gameObject.SetActive(true);
        Host.Run(1);
        return behaviours;
    }

    [Fact]
    public void AHigherPriorityBehaviourPausesThoseBelowIt()
    {
        Host.Start(Scenes.Meadow);
        ObservedBehaviour[] behaviours = Npc(1, 2);
        behaviours[1].prioritize = true;
        Host.Run(3);

        Assert.Equal(1, behaviours[0].starts);
        Assert.Equal(1, behaviours[0].updates);
        Assert.Equal(4, behaviours[1].updates);

        behaviours[1].prioritize = false;
        Host.Run(2);
        Assert.Equal(3, behaviours[0].updates);
        Assert.Equal(2, behaviours[0].refreshes);
    }

    [Fact]
    public void FlagsFreezingAndFollowingDisableAndOnlyActiveSoftDisablesRefresh()
    {
        Host.Start(Scenes.Meadow);
        ObservedBehaviour behaviour = Npc(0)[0];
        Character character = behaviour.GetComponent<Character>();

        behaviour.Disable(false);
        Host.Run(1);
        Assert.Equal(1, behaviour.refreshes);
        behaviour.active = true;
        behaviour.Disable(false);
        Host.Run(1);
        Assert.Equal(2, behaviour.refreshes);
        behaviour.Disable(true);
        behaviour.Disable(false);
        Host.Run(1);
        Assert.Equal(3, behaviour.refreshes);

        behaviour.flagName = "awake";
        Host.Run(1);
        behaviour.GetComponent<WorldObject>().playerData.flags.Add("awake");
        character.movementFrozen = true;
        Host.Run(1);
        character.movementFrozen = false;
        Game.Session.Player.followCharacters.Add(character.definition);
        Host.Run(1);
        Game.Session.Player.followCharacters.Clear();
        int updates = behaviour.updates;
        Host.Run(1);

        Assert.Equal(4, behaviour.refreshes);
        Assert.Equal(updates + 1, behaviour.updates);
        Assert.Equal(4, updates);
    }

    [Fact]
    public void ExpressionsAreFoundByNameWithTheFirstAsFallback()
    {
        CharacterDefinition definition = new CharacterDefinition();
        Assert.Null(definition.GetExpressionByName("happy"));
        CharacterExpressionSubDefinition neutral = new CharacterExpressionSubDefinition { expressionName = "neutral" };
        CharacterExpressionSubDefinition happy = new CharacterExpressionSubDefinition { expressionName = "happy" };
        definition.expressions.AddRange(new[] { neutral, happy, new CharacterExpressionSubDefinition { expressionName = "happy" } });

        Assert.Same(happy, definition.GetExpressionByName("happy"));
        Assert.Same(neutral, definition.GetExpressionByName("angry"));
    }

    class DoorOpened : GameEvent
    {
    }

    class LockedDoorOpened : DoorOpened
    {
    }

    [Fact]
    public void GameEventsReachListenersOfTheirExactType()
    {
        GameEvents events = new GameEvents();
        List<GameEvent> heard = new List<GameEvent>();
        GameEvents.EventDelegate<DoorOpened> listener = e => heard.Add(e);
        events.AddListener(listener);
        events.AddListener<DoorOpened>(e => heard.Add(e));

        events.Trigger(new DoorOpened());
        events.Trigger(new LockedDoorOpened());
        Assert.Equal(2, heard.Count);

        events.RemoveListener(listener);
        events.Trigger(new DoorOpened());
        Assert.Equal(3, heard.Count);
    }
}
