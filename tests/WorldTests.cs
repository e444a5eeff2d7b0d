/*
 * Covers waypoint travel from the meadow to the cave, how world objects pick sorting layers and
 * orders, when a character may interact with one, abyss tinting and per-object player data.
 * Objects are made with Host.WorldObject so their fields are set before they wake, and Enters
 * steps the player onto a waypoint and off again, reporting whether the scene changed.
 */
using System.Collections.Generic;
using BriroVia;
using UnityEngine;
using Xunit;

public class WorldTests
{
    static Waypoint ToCave()
    {
        return GameObject.Find("ToCave").GetComponent<Waypoint>();
    }

    // Steps the player onto the waypoint and back off; true when that started the travel.
    static bool Enters(Waypoint waypoint)
    {
        Host.Player.position = waypoint.transform.position;
        Host.Run(2);
        // Any scene other than the meadow counts as travel; the player is then moved back to the
        // origin, off the waypoint.
        bool travelled = Host.Scene != Scenes.Meadow;
        Host.Player.position = new Vector3();
        Host.Run(2);
        return travelled;
    }

    [Fact]
    public void WalkingIntoAWaypointArrivesAtTheTargetsSpawnPosition()
    {
        Host.Start(Scenes.Meadow);
        CharacterDefinition follower = new CharacterDefinition();
        Game.Session.Player.followCharacters.Add(follower);
        // The follower is listed to be dropped by this waypoint, so it should be gone after the
        // trip.
        ToCave().killFollowCharacters.Add(follower);
        Waypoint entered = null;
        ToCave().WaypointEnterEvent += w => entered = w;
        ToCave().fadeBgMusic = true;
        AudioLink music = Game.Session.Audio.Play(AudioCategory.MUSIC, AudioClip.Create("song", 60, 1, 1, false), 1f, 1f, true);

        // Starting at (-2, 3), walking right for 30 frames and then waiting 20 more ends in the
        // cave.
        Host.Player.position = new Vector3(-2, 3, 0);
        Game.Input.SetAxis("Horizontal", 1);
        Host.Run(30);
        Game.Input.SetAxis("Horizontal", 0);
        Host.Run(20);

        Assert.Equal(Scenes.Cave, Host.Scene);
        // The player arrives at the cave's spawn, y -2.5, facing north, and the faded music has
        // completed.
        Assert.Equal(-2.5f, Host.Player.position.y, 3);
        Assert.Equal(WorldDirection.NORTH, Game.Session.playerAvatar.character.verticalDirection);
        Assert.NotNull(entered);
        Assert.Empty(Game.Session.Player.followCharacters);
        Assert.True(music.IsComplete());
    }

    [Fact]
    public void UnmetConditionsOrAPauseStopTravel()
    {
        Host.Start(Scenes.Meadow);
        Waypoint waypoint = ToCave();
        // Both conditions check the same id, but the stored data has only the open flag, so the
        // full list fails while the first alone passes.
        waypoint.conditions.Add(new GameCondition { uId = "gate", flagName = "open" });
        waypoint.conditions.Add(new GameCondition { uId = "gate", flagName = "lit" });
        Game.Session.Player.worldObjects["gate"] = new WorldObjectPlayerData(new List<string> { "open" });

        Assert.False(Enters(waypoint));
        Assert.True(Game.Session.Logic.IsConditionListMet(waypoint.conditions.GetRange(0, 1), false));
        // With orCheck one met condition is enough, yet a pause still blocks entry.
        waypoint.orCheck = true;
        Game.Session.paused = true;
        Assert.False(Enters(waypoint));
        Game.Session.paused = false;
        Assert.True(Enters(waypoint));
    }

    [Fact]
    public void WorldObjectsSortByLayerHeightAndParent()
    {
        Host.Start(Scenes.Meadow);
        // Sort order is the height times -100: the tree at y 1.5 gets -150, and at y 2 it gets
        // -200.
        WorldObject tree = Host.WorldObject("tree", new Vector3(0, 1.5f, 0));
        // With underLayer, the _shadow name selects WorldShadow and no tilt, while the rug selects
        // WorldUnder; the plain tree is tilted -45 degrees.
        WorldObject shadow = Host.WorldObject("tree_shadow", new Vector3(0, 1, 0), w => w.underLayer = true);
        WorldObject rug = Host.WorldObject("rug", new Vector3(), w => w.underLayer = true);
        Host.Run(1);

        Assert.Equal("World", tree.spriteRenderer.sortingLayerName);
        Assert.Equal(-45, tree.transform.localEulerAngles.x);
        Assert.Equal(-150, tree.sortOrder);
        Assert.Equal("WorldShadow", shadow.spriteRenderer.sortingLayerName);
        Assert.Equal(0, shadow.transform.localEulerAngles.x);
        Assert.Equal("WorldUnder", rug.spriteRenderer.sortingLayerName);

        // An attached child sorts at its root parent's order plus the offset: -150 + 2 = -148.
        shadow.AttachToParent(tree, 2);
        rug.AttachToParent(tree);
        Host.Run(1);
        Assert.Equal(-148, shadow.sortOrder);
        // The tree is still reported as the root, since the rug hangs under it.
        shadow.AttachToParent(rug);
        Assert.Same(tree, shadow.rootParent);

        // A locked order keeps -148 even when the tree moves to -200.
        shadow.sortOrderLocked = true;
        tree.transform.position = new Vector3(0, 2, 0);
        Host.Run(1);
        Assert.Equal(-200, tree.sortOrder);
        Assert.Equal(-148, shadow.sortOrder);

        shadow.sortOrderLocked = false;
        // Detached and unlocked, the shadow sorts on its own again and is no longer a child.
        shadow.DetachFromParent();
        Host.Run(1);
        Assert.False(shadow.isChild);
        Assert.Equal(-150, shadow.sortOrder);

        // The topmost world object may stand at the scene root.
        tree.transform.parent = null;
        Assert.Same(tree, rug.rootParent);
        // The rug's root parent has no parent, so detaching leaves the rug at the scene root.
        rug.DetachFromParent();
        Assert.Null(rug.transform.parent);
        Assert.False(rug.isChild);
    }

    static WorldObject Sign(Vector3 position)
    {
        return Host.WorldObject("wooden_sign", position, w =>
        {
            w.interactTrigger = w.gameObject.AddComponent<BoxCollider2D>();
            w.interactTrigger.isTrigger = true;
            w.interactionName = "Read";
            w.mustFaceVertically = true;
        });
    }

    [Fact]
    public void InteractingWithAWorldObjectInReachRaisesItsEvent()
    {
        Host.Start(Scenes.Meadow);
        WorldObject sign = Sign(new Vector3(0, 0.5f, 0));
        Character reader = null;
        sign.CharacterInteractEvent += c => reader = c;
        // Moving up makes the player face the sign just above it; alt-interact does nothing
        // because the sign has only a Read interaction.
        Game.Session.playerAvatar.SetMovement(0, 1);

        Host.Press("AltInteract");
        Assert.Null(reader);
        Host.Press("Interact");

        Assert.Same(Game.Session.playerAvatar.character, reader);
        // The display name is derived from the object name: wooden_sign becomes Wooden Sign.
        Assert.Equal("Wooden Sign", sign.displayName);
    }

    [Fact]
    public void FacingDirectionLiftNamesAndBehavioursGateInteraction()
    {
        Host.Start(Scenes.Meadow);
        WorldObject sign = Sign(new Vector3(0, 0.5f, 0));
        Host.Run(1);
        Character character = Game.Session.playerAvatar.character;

        Assert.False(sign.ShouldCharacterInteract(character));
        character.verticalDirection = WorldDirection.NORTH;
        Assert.True(sign.ShouldCharacterInteract(character));

        sign.directionRequirement = true;
        sign.requiredDirection = WorldDirection.WEST;
        Assert.False(sign.ShouldCharacterInteract(character));
        sign.directionRequirement = false;

        // Holding a liftable blocks interaction unless the object is lift-accessible, while a
        // lift-exclusive object needs one held.
        character.liftable = sign;
        Assert.False(sign.ShouldCharacterInteract(character));
        sign.liftAccessible = true;
        Assert.True(sign.ShouldCharacterInteract(character));
        character.liftable = null;
        sign.liftExclusive = true;
        Assert.False(sign.ShouldCharacterInteract(character));
        sign.liftExclusive = false;

        // Without an interaction name nothing applies until an alt interaction name is set.
        sign.interactionName = null;
        Assert.False(sign.ShouldCharacterInteract(character));
        sign.altInteractionName = "Kick";
        Assert.True(sign.ShouldCharacterInteract(character));

        // A CollectableWB with canInteract off blocks the plain call; passing true for both extra
        // arguments still succeeds.
        sign.gameObject.AddComponent<CollectableWB>().canInteract = false;
        Assert.False(sign.CharacterInteract(character));
        Assert.True(sign.CharacterInteract(character, true, true));
    }

    [Fact]
    public void ObjectsPastTheAbyssEdgesAreTinted()
    {
        Host.Start(Scenes.Meadow);
        World world = Game.Session.World.current;
        world.worldInfoDefinition = new WorldInfoDefinition
        {
            hasAbyss = true, abyssTintClose = new Color(1, 1, 1), abyssTintFar = new Color(0, 0, 0)
        };
        // With edges 10 from the origin, a rock at y 11.5 lies 1.5 past the north edge and gets r
        // 0.5, between the close and far tints, with alpha kept at 1.
        world.abyssEdgeNorth = 10;
        world.abyssEdgeSouth = -10;
        world.abyssEdgeEast = 10;
        world.abyssEdgeWest = -10;

        WorldObject rock = Host.WorldObject("rock", new Vector3(0, 11.5f, 0), w =>
        {
            GameObject shadow = new GameObject("Shadow");
            shadow.transform.parent = w.transform;
            shadow.AddComponent<SpriteRenderer>();
        });
        WorldObject inside = Host.WorldObject("rock", new Vector3());
        Host.Run(1);
        // After the east edge moves to 0, a rock at the same spot stays untinted.
        world.abyssEdgeEast = 0;
        WorldObject skipped = Host.WorldObject("rock", new Vector3(0, 11.5f, 0));
        Host.Run(1);

        Assert.Equal(0.5f, rock.spriteRenderer.color.r, 3);
        Assert.Equal(1f, rock.spriteRenderer.color.a, 3);
        // The Shadow child is not tinted, but its alpha becomes 0.7.
        SpriteRenderer shadowRenderer = rock.GetComponentsInChildren<SpriteRenderer>()[1];
        Assert.Equal(1f, shadowRenderer.color.r, 3);
        Assert.Equal(0.7f, shadowRenderer.color.a, 3);
        Assert.Equal(1f, inside.spriteRenderer.color.r, 3);
        Assert.Equal(1f, skipped.spriteRenderer.color.r, 3);
    }

    [Fact]
    public void PlayerDataIsKeptByUniqueIdAcrossScenes()
    {
        Host.Start(Scenes.Meadow);
        // Only the chest with a UniqueId keeps its flags by id: the copy made in the cave gets
        // opened back, and the unnamed chest adds no entry.
        WorldObject chest = Host.WorldObject("chest", new Vector3(), w => w.gameObject.AddComponent<UniqueId>().uId = "chest");
        WorldObject unnamed = Host.WorldObject("chest", new Vector3());
        chest.playerData.flags.Add("opened");
        unnamed.playerData.flags.Add("opened");

        Enters(ToCave());
        WorldObject again = Host.WorldObject("chest", new Vector3(), w => w.gameObject.AddComponent<UniqueId>().uId = "chest");

        Assert.Equal(new[] { "opened" }, again.playerData.flags);
        Assert.Single(Game.Session.Player.worldObjects);
    }

    [Fact]
    public void PaintSettingsAreResetOnAwake()
    {
        // Built inactive so the paint fields are set before Awake, which clears them all.
        GameObject gameObject = new GameObject("Paint");
        gameObject.SetActive(false);
        WorldObjects paint = gameObject.AddComponent<WorldObjects>();
        paint.paintMode = true;
        paint.paintObjectName = "tree";
        paint.paintUnderLayer = true;
        paint.paintSprites = new Sprite[1];
        paint.paintPrefabs = new WorldObject[1];

        gameObject.SetActive(true);

        Assert.False(paint.paintMode);
        Assert.Null(paint.paintObjectName);
        Assert.False(paint.paintUnderLayer);
        Assert.Null(paint.paintSprites);
        Assert.Null(paint.paintPrefabs);
        Object.Destroy(gameObject);
    }
}
