/*
 * Sends the player to another scene when the player's avatar walks into this trigger and its
 * conditions pass. On entry it raises WaypointEnterEvent and drops any listed followers. It then
 * asks the world to travel to the named scene and target, plays the travel sound and sets the
 * avatar moving in the waypoint's direction. On arrival, CharacterArrival places the player at a
 * spawn point set half a unit back from the waypoint.
 */
using System.Collections.Generic;
using BriroVia;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Waypoint : MonoBehaviour
{
    public delegate void WaypointDelegate(Waypoint waypoint);
    public event WaypointDelegate WaypointEnterEvent;

    public WorldDirection direction;

    public string destinationSceneName;
    public string destinationTargetName;

    public List<CharacterDefinition> killFollowCharacters = new List<CharacterDefinition>();

    public List<GameCondition> conditions = new List<GameCondition>();
    public bool fadeBgMusic;

    public AudioClipVolPit sfxTravel;

    public bool vertical;
    public int size;

    public bool orCheck;

    private void Awake()
    {
        // Forces the object onto layer 8 at runtime, whatever layer it was given in the scene.
        gameObject.layer = 8;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Character character = other.GetComponent<Character>();
        
        // Skips non-characters and colliders that are themselves triggers, so only a character's
        // solid collider can start travel.
        if (character == null || other.isTrigger)
            return;

        if (character == Game.Session.playerAvatar.character)
        {
            // No travel happens while the session is paused; orCheck is passed to the condition
            // check along with the condition list.
            if (!Game.Session.paused && Game.Session.Logic.IsConditionListMet(conditions, orCheck))
            {
                if (WaypointEnterEvent != null) WaypointEnterEvent(this);
                
                // Only followers the player currently has are removed.
                for (int i = 0; i < killFollowCharacters.Count; i++)
                    if (Game.Session.Player.IsFollowCharacter(killFollowCharacters[i]))
                        Game.Session.Player.RemoveFollowCharacter(killFollowCharacters[i], false);

                Game.Session.World.TravelToScene(destinationSceneName, destinationTargetName, fadeBgMusic);

                Game.Session.Audio.Play(AudioCategory.SOUND, sfxTravel, false);

                // Keeps the avatar moving in the exit direction; any other direction value leaves
                // movement unchanged.
                switch (direction)
                {
                    case WorldDirection.NORTH:
                        Game.Session.playerAvatar.SetMovement(0, 1);
                        break;
                    case WorldDirection.EAST:
                        Game.Session.playerAvatar.SetMovement(1, 0);
                        break;
                    case WorldDirection.SOUTH:
                        Game.Session.playerAvatar.SetMovement(0, -1);
                        break;
                    case WorldDirection.WEST:
                        Game.Session.playerAvatar.SetMovement(-1, 0);
                        break;
                }
            }
        }
    }

    public void CharacterArrival(Character character)
    {
        if (character == Game.Session.playerAvatar.character)
        {
            character.transform.position = GetSpawnPosition();
        }
    }

    /// <summary>
    /// The primary spawn sits half a unit opposite the exit direction. For example, a NORTH
    /// waypoint at (3, 5) gives (3, 4.5). With secondary set, EAST and WEST get 0.25 up instead,
    /// and NORTH and SOUTH get no offset.
    /// </summary>
    public Vector3 GetSpawnPosition(bool secondary = false)
    {
        Vector3 offset = Vector2.zero;

        switch (direction)
        {
            case WorldDirection.NORTH:
                if (!secondary) offset += Vector3.down * 0.5f;
                break;
            case WorldDirection.EAST:
                if (!secondary) offset += Vector3.left * 0.5f;
                else offset += Vector3.up * 0.25f;
                break;
            case WorldDirection.SOUTH:
                if (!secondary) offset += Vector3.up * 0.5f;
                break;
            case WorldDirection.WEST:
                if (!secondary) offset += Vector3.right * 0.5f;
                else offset += Vector3.up * 0.25f;
                break;
        }

        return transform.position + offset;
    }
}
