using BriroVia;
using UnityEngine;

/// <summary>
/// A character in the world: the player's or an npc's. It faces one horizontal and one vertical
/// direction at a time.
/// </summary>
public class Character : MonoBehaviour
{
    public CharacterDefinition definition;
    public bool movementFrozen;
    public WorldDirection horizontalDirection = WorldDirection.EAST;
    public WorldDirection verticalDirection = WorldDirection.SOUTH;
    public WorldObject liftable;

    public bool isFollowing
    {
        get { return Game.Session.Player.IsFollowCharacter(definition); }
    }

    /// <summary>
    /// Each checked axis needs the position on the side the character faces, or level with it.
    /// </summary>
    public bool IsFacing(Vector3 position, bool horizontally, bool vertically)
    {
        if (horizontally && (horizontalDirection == WorldDirection.EAST ? position.x < transform.position.x : position.x > transform.position.x))
            return false;

        if (vertically && (verticalDirection == WorldDirection.NORTH ? position.y < transform.position.y : position.y > transform.position.y))
            return false;

        return true;
    }
}
