using System.Collections.Generic;
using BriroVia;
using UnityEngine;

/// <summary>
/// Added to the spawned player: moves its character with the input and interacts with the world
/// objects whose triggers it stands in.
/// </summary>
public class PlayerAvatar : MonoBehaviour
{
    public Character character;

    private Vector2 _movement;
    private List<WorldObject> _worldObjects = new List<WorldObject>();

    private void Awake()
    {
        character = GetComponent<Character>();
    }

    private void Update()
    {
        if (Game.Session.paused || character.movementFrozen)
            return;

        SetMovement(Game.Input.GetAxis("Horizontal"), Game.Input.GetAxis("Vertical"));
        Vector3 step = _movement * character.definition.movementSpeed * Time.deltaTime;
        transform.position += step;

        // The first world object that accepts the interaction takes it.
        bool alt = Game.Input.GetButtonDown("AltInteract");
        if (Game.Input.GetButtonDown("Interact") || alt)
        {
            for (int i = 0; i < _worldObjects.Count; i++)
                if (_worldObjects[i].CharacterInteract(character, alt))
                    break;
        }
    }

    /// <summary>
    /// Sets the movement and turns the character towards it; a zero axis keeps that facing.
    /// </summary>
    public void SetMovement(float x, float y)
    {
        _movement = new Vector2(x, y);

        if (x > 0) character.horizontalDirection = WorldDirection.EAST;
        else if (x < 0) character.horizontalDirection = WorldDirection.WEST;

        if (y > 0) character.verticalDirection = WorldDirection.NORTH;
        else if (y < 0) character.verticalDirection = WorldDirection.SOUTH;
    }

    public void PutInWorldObjectTrigger(WorldObject worldObject)
    {
        if (!_worldObjects.Contains(worldObject))
            _worldObjects.Add(worldObject);
    }

    public void PullOutWorldObjectTrigger(WorldObject worldObject)
    {
        _worldObjects.Remove(worldObject);
    }

    public bool IsInWorldObjectTrigger(WorldObject worldObject)
    {
        return _worldObjects.Contains(worldObject);
    }
}
