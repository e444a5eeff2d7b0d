/*
 * Sets up a placed scene object's sprite: its sorting layer, its X tilt, and a sorting order that
 * follows either its world position or a parent WorldObject. It also tracks which characters are
 * inside its interaction trigger. Root objects refresh their order in Update and children in
 * LateUpdate, so a child reads its parent's order after the parent has set it that frame. Trigger
 * enter and exit keep a character list and tell the player avatar when it is the one moving.
 * CharacterInteract runs ShouldCharacterInteract before raising the interact events. In worlds
 * with an abyss, Start tints root objects by how far they lie outside the abyss edges.
 */
using System.Collections.Generic;
using BriroVia;
using UnityEngine;

public class WorldObject : MonoBehaviour
{
    /// <summary>
    /// Chooses between the World sorting layer with a -45° tilt and an under layer lying flat; see
    /// Awake and RefreshSortingLayer.
    /// </summary>
    public bool underLayer;
    /// <summary>
    /// Takes effect only for a child whose underLayer differs from its parent's;
    /// RefreshSortingLayer then tilts it instead of keeping it flat relative to the parent.
    /// </summary>
    public bool childForceRotation;
    /// <summary>
    /// Added to the parent's sorting order while this object is a child; reset to 0 on detach.
    /// </summary>
    public int childSortIndex;
    /// <summary>
    /// Only tested for null: when it is unset, trigger tracking, behaviour linking and interaction
    /// are all turned off.
    /// </summary>
    public Collider2D interactTrigger;

    public string displayName;

    public string interactionName;
    public string altInteractionName;
    public bool mustFaceHorizontally;
    public bool mustFaceVertically;
    /// <summary>
    /// When set, the character's horizontal direction must match an EAST or WEST requiredDirection,
    /// or its vertical direction must match a NORTH or SOUTH one.
    /// </summary>
    public bool directionRequirement;
    public WorldDirection requiredDirection;
    /// <summary>
    /// Without liftAccessible, a character whose liftable is set is refused; with liftExclusive as
    /// well, only such a character is allowed.
    /// </summary>
    public bool liftAccessible;
    public bool liftExclusive;

    /// <summary>
    /// Opts this object out of the abyss tint applied in Start.
    /// </summary>
    public bool skipAbyssCheck;

    private SpriteRenderer _spriteRenderer;
    /// <summary>
    /// The sprite's alpha as read in Awake.
    /// </summary>
    private float _defaultAlpha;

    /// <summary>
    /// Null for a root object; isChild, sort order and rotation all depend on it.
    /// </summary>
    private WorldObject _parentWorldObject;
    /// <summary>
    /// While true, both the sortOrder setter and RefreshSortingOrder leave the renderer's order
    /// alone.
    /// </summary>
    private bool _sortOrderLocked;

    private UniqueId _uniqueId;
    private WorldObjectPlayerData _playerData;

    /// <summary>
    /// Set to -1 in Awake and kept until assigned.
    /// </summary>
    private int _litterId;

    private List<WorldBehavior> _worldBehaviors = new List<WorldBehavior>();
    /// <summary>
    /// Each character appears at most once; PutCharacterInTrigger checks before adding.
    /// </summary>
    private List<Character> _charactersInTrigger = new List<Character>();

    public delegate void WorldObjectInteractiveDelegate(Character character);
    public event WorldObjectInteractiveDelegate CharacterEnterEvent;
    public event WorldObjectInteractiveDelegate CharacterExitEvent;
    public event WorldObjectInteractiveDelegate CharacterInteractEvent;
    public event WorldObjectInteractiveDelegate CharacterAltInteractEvent;
    
    public bool isChild
    {
        get { return _parentWorldObject != null; }
    }

    /// <summary>
    /// Climbs while the next parent has a WorldObject and returns the topmost one in that unbroken
    /// chain; interaction facing is measured to its position.
    /// </summary>
    public WorldObject rootParent
    {
        get
        {
            if (!isChild)
                return this;

            Transform findParent = transform;
            while (findParent.parent != null && findParent.parent.GetComponent<WorldObject>() != null)
                findParent = findParent.parent;

            return findParent.GetComponent<WorldObject>();
        }
    }

    public bool shouldForceRotation
    {
        get { return isChild && _parentWorldObject.underLayer != underLayer && childForceRotation; }
    }

    public SpriteRenderer spriteRenderer
    {
        get { return _spriteRenderer; }
    }

    public float defaultAlpha
    {
        get { return _defaultAlpha; }
    }
    
    public int sortOrder
    {
        get { return _spriteRenderer.sortingOrder; }
        set
        {
            if (!_sortOrderLocked)
                _spriteRenderer.sortingOrder = value;
        }
    }

    public bool sortOrderLocked
    {
        get { return _sortOrderLocked; }
        set { _sortOrderLocked = value; }
    }

    /// <summary>
    /// False if any linked behaviour refuses interaction; true when none are linked.
    /// </summary>
    public bool canInteract
    {
        get
        {
            bool result = true;

            for (int i = 0; i < _worldBehaviors.Count; i++)
                if (!_worldBehaviors[i].canInteract)
                    result = false;

            return result;
        }
    }

    /// <summary>
    /// Found lazily; if the object has no UniqueId, the lookup repeats on each access.
    /// </summary>
    public UniqueId uniqueId
    {
        get
        {
            if (_uniqueId == null) _uniqueId = GetComponent<UniqueId>();
            return _uniqueId;
        }
    }

    /// <summary>
    /// Objects with a non-empty uId share an entry in the player's worldObjects map, added empty on
    /// first access, so their state is kept there. Other objects get a private instance that is
    /// never stored. Either way the result is cached.
    /// </summary>
    public WorldObjectPlayerData playerData
    {
        get
        {
            if (_playerData == null)
            {
                if (uniqueId != null && !StringUtils.IsEmpty(uniqueId.uId))
                {
                    if (!Game.Session.Player.worldObjects.ContainsKey(uniqueId.uId))
                        Game.Session.Player.worldObjects.Add(uniqueId.uId, new WorldObjectPlayerData(null));
                    _playerData = Game.Session.Player.worldObjects[uniqueId.uId];
                }
                else
                {
                    _playerData = new WorldObjectPlayerData(null);
                }
            }

            return _playerData;
        }
    }

    public int litterId
    {
        get { return _litterId; }
        set { _litterId = value; }
    }

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _defaultAlpha = _spriteRenderer.color.a;

        // Links to a WorldObject parent already set in the hierarchy; AttachToParent can link one
        // later.
        if (transform.parent != null)
            _parentWorldObject = transform.parent.GetComponent<WorldObject>();

        // An empty displayName falls back to the titleized object name.
        if (StringUtils.IsEmpty(displayName)) displayName = StringUtils.Titleize(name);

        _litterId = -1;
        
        // Non-under objects go on World. Under objects whose name contains shadow or abyssfade, in
        // any case, go on WorldShadow. Other under objects go on WorldUnder unless they are
        // already on WorldUnder2 or WorldUnder3.
        if(!underLayer)
        {
            _spriteRenderer.sortingLayerName = "World";
        }
        else
        {
            if(name.ToLower().Contains("shadow") || name.ToLower().Contains("abyssfade"))
            {
                _spriteRenderer.sortingLayerName = "WorldShadow";
            }
            else if(_spriteRenderer.sortingLayerName != "WorldUnder2" && _spriteRenderer.sortingLayerName != "WorldUnder3")
            {
                _spriteRenderer.sortingLayerName = "WorldUnder";
            }
        }
    }

    private void Start()
    {
        // When the current world has a navigation mesh, each solid BoxCollider2D gets its own
        // PolyNavObstacle; trigger colliders are skipped.
        if (Game.Session.World.current.polyNav != null)
        {
            BoxCollider2D[] boxColliders = GetComponents<BoxCollider2D>();
            for (int i = 0; i < boxColliders.Length; i++)
            {
                if (boxColliders[i].isTrigger) continue;

                PolyNavObstacle pno = gameObject.AddComponent<PolyNavObstacle>();
                pno.shapeType = PolyNavObstacle.ShapeType.Box;
                pno.SetCollider(boxColliders[i]);
            }
        }

        RefreshSortingLayer();
        
        // Only roots are adjusted; AdjustForAbyss tints every SpriteRenderer below the root,
        // children included.
        if (Game.Session.World.current.worldInfoDefinition.hasAbyss && !skipAbyssCheck && !isChild)
            AdjustForAbyss();
    }

    private void Update()
    {
        if (!isChild)
            RefreshSortingOrder();
    }

    private void LateUpdate()
    {
        if (isChild)
            RefreshSortingOrder();
    }

    /// <summary>
    /// Sets only the X tilt and keeps Z. Roots get 0° when under and -45° otherwise. A forced child
    /// gets +45° or -45° relative to its parent, and other children get 0°. For example, an under
    /// child of a non-under parent gets +45° on top of the parent's -45°, so it ends up flat like
    /// an under root.
    /// </summary>
    public void RefreshSortingLayer()
    {
        if (!isChild)
        {
            if (underLayer)
                transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z);
            else
                transform.localEulerAngles = new Vector3(-45, 0, transform.localEulerAngles.z);
        }
        else
        {
            if (shouldForceRotation)
            {
                if (underLayer)
                    transform.localEulerAngles = new Vector3(45, 0, transform.localEulerAngles.z);
                else
                    transform.localEulerAngles = new Vector3(-45, 0, transform.localEulerAngles.z);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z);
            }
        }
    }

    /// <summary>
    /// A root's order comes from World.GetSortOrderByPos. A child's order is its parent's plus
    /// childSortIndex, so a parent at 120 with index 2 gives 122.
    /// </summary>
    public void RefreshSortingOrder()
    {
        if(_sortOrderLocked)
            return;

        if (!isChild)
            _spriteRenderer.sortingOrder = World.GetSortOrderByPos(transform.position);
        else
            _spriteRenderer.sortingOrder = _parentWorldObject.spriteRenderer.sortingOrder + childSortIndex;
    }

    /// <summary>
    /// Does nothing when interactTrigger is null, so canInteract then stays true; a behaviour is
    /// never added twice.
    /// </summary>
    public void LinkWorldBehavior(WorldBehavior worldBehavior)
    {
        if (interactTrigger != null && !_worldBehaviors.Contains(worldBehavior))
            _worldBehaviors.Add(worldBehavior);
    }

    /// <summary>
    /// Does nothing if the object is already a child; call DetachFromParent first to move it.
    /// </summary>
    public void AttachToParent(WorldObject parentWorldObject, int sortIndex = 0)
    {
        if (isChild)
            return;

        transform.SetParent(parentWorldObject.transform);
        _parentWorldObject = parentWorldObject;

        childSortIndex = sortIndex;

        // Sorts at once rather than waiting for the next LateUpdate.
        RefreshSortingOrder();
    }

    public void DetachFromParent()
    {
        if (!isChild)
            return;

        // Re-parent because there could be a project body in between.
        while (transform.parent != null && transform.parent.GetComponent<WorldObject>() != null)
            transform.parent = transform.parent.parent;

        // Once the link is cleared, the object counts as a root again, and Update resumes sorting
        // it by position.
        _parentWorldObject = null;
        childSortIndex = 0;

        RefreshSortingOrder();
    }

    /// <summary>
    /// Not filtered by which of this object's trigger colliders was entered; interactTrigger only
    /// has to be set.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (interactTrigger == null) return;

        Character character = other.GetComponent<Character>();

        if (character == null)
            return;

        PutCharacterInTrigger(character);

        if (CharacterEnterEvent != null) CharacterEnterEvent(character);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (interactTrigger == null) return;

        Character character = other.GetComponent<Character>();

        if (character == null)
            return;

        PullCharacterOutTrigger(character);

        if (CharacterExitEvent != null) CharacterExitEvent(character);
    }

    /// <summary>
    /// The avatar is told only when the character is newly added, which keeps the avatar's own
    /// trigger set in step with this list.
    /// </summary>
    public void PutCharacterInTrigger(Character character)
    {
        if (interactTrigger == null) return;

        if (!_charactersInTrigger.Contains(character))
        {
            _charactersInTrigger.Add(character);

            if (character == Game.Session.playerAvatar.character)
                Game.Session.playerAvatar.PutInWorldObjectTrigger(this);
        }
    }

    /// <summary>
    /// Mirrors PutCharacterInTrigger: the avatar is told only when the character was actually in
    /// the list.
    /// </summary>
    public void PullCharacterOutTrigger(Character character)
    {
        if (interactTrigger == null) return;

        if (_charactersInTrigger.Contains(character))
        {
            _charactersInTrigger.Remove(character);

            if (character == Game.Session.playerAvatar.character)
                Game.Session.playerAvatar.PullOutWorldObjectTrigger(this);
        }
    }

    public bool IsCharacterInTrigger(Character character)
    {
        return _charactersInTrigger.Contains(character);
    }

    /// <summary>
    /// With force set, the checks are skipped. alt picks which event is raised, and the result is
    /// true even if no handler is subscribed.
    /// </summary>
    public bool CharacterInteract(Character character, bool alt = false, bool force = false)
    {
        if (!ShouldCharacterInteract(character) && !force)
            return false;

        if (!alt && CharacterInteractEvent != null)
            CharacterInteractEvent(character);
        else if (alt && CharacterAltInteractEvent != null)
            CharacterAltInteractEvent(character);

        return true;
    }

    public bool ShouldCharacterInteract(Character character)
    {
        // Refuses the interaction when there is no trigger, when a behaviour blocks it, or when
        // the character is null, frozen or outside the trigger.
        if (interactTrigger == null || !canInteract || character == null || character.movementFrozen || !IsCharacterInTrigger(character))
            return false;

        // At least one of the two interaction names must be set, whichever kind of interaction is
        // asked for.
        if (StringUtils.IsEmpty(interactionName) && StringUtils.IsEmpty(altInteractionName))
            return false;

        Vector3 trackingPosition = rootParent.transform.position;
        if (!character.IsFacing(trackingPosition, mustFaceHorizontally, mustFaceVertically))
            return false;

        if (directionRequirement)
        {
            if (requiredDirection == WorldDirection.EAST || requiredDirection == WorldDirection.WEST)
                if (character.horizontalDirection != requiredDirection)
                    return false;

            if (requiredDirection == WorldDirection.NORTH || requiredDirection == WorldDirection.SOUTH)
                if (character.verticalDirection != requiredDirection)
                    return false;
        }

        // Reads as (!liftAccessible && liftable set) || (liftAccessible && liftExclusive &&
        // liftable unset), since && binds tighter than ||.
        if (!liftAccessible && character.liftable != null || liftAccessible && liftExclusive && character.liftable == null)
            return false;

        return true;
    }

    /// <summary>
    /// Measures how far the object lies outside the rectangle bounded by the four abyss edges.
    /// Outside on both axes, it uses the nearest corner; outside on one axis, the nearest edge;
    /// inside, the distance stays 0 and nothing changes.
    /// </summary>
    private void AdjustForAbyss()
    {
        World world = Game.Session.World.current;

        // An edge at exactly 0 skips the whole adjustment.
        if (world.abyssEdgeNorth == 0f || world.abyssEdgeSouth == 0f || world.abyssEdgeEast == 0f ||
            world.abyssEdgeWest == 0f)
            return;

        float distanceFromEdge = 0f;

        if (transform.position.y >= world.abyssEdgeNorth)
        {
            if (transform.position.x <= world.abyssEdgeWest)
                distanceFromEdge =
                    Vector2.Distance(transform.position, new Vector2(world.abyssEdgeWest, world.abyssEdgeNorth));
            else if (transform.position.x >= world.abyssEdgeEast)
                distanceFromEdge =
                    Vector2.Distance(transform.position, new Vector2(world.abyssEdgeEast, world.abyssEdgeNorth));
            else
                distanceFromEdge = Vector2.Distance(transform.position,
                    new Vector2(transform.position.x, world.abyssEdgeNorth));
        }
        else if (transform.position.y <= world.abyssEdgeSouth)
        {
            if (transform.position.x <= world.abyssEdgeWest)
                distanceFromEdge =
                    Vector2.Distance(transform.position, new Vector2(world.abyssEdgeWest, world.abyssEdgeSouth));
            else if (transform.position.x >= world.abyssEdgeEast)
                distanceFromEdge =
                    Vector2.Distance(transform.position, new Vector2(world.abyssEdgeEast, world.abyssEdgeSouth));
            else
                distanceFromEdge = Vector2.Distance(transform.position,
                    new Vector2(transform.position.x, world.abyssEdgeSouth));
        }
        else if (transform.position.x <= world.abyssEdgeWest)
        {
            if (transform.position.y >= world.abyssEdgeNorth)
                distanceFromEdge =
                    Vector2.Distance(transform.position, new Vector2(world.abyssEdgeWest, world.abyssEdgeNorth));
            else if (transform.position.y <= world.abyssEdgeSouth)
                distanceFromEdge =
                    Vector2.Distance(transform.position, new Vector2(world.abyssEdgeWest, world.abyssEdgeSouth));
            else
                distanceFromEdge = Vector2.Distance(transform.position,
                    new Vector2(world.abyssEdgeWest, transform.position.y));
        }
        else if (transform.position.x >= world.abyssEdgeEast)
        {
            if (transform.position.y >= world.abyssEdgeNorth)
                distanceFromEdge =
                    Vector2.Distance(transform.position, new Vector2(world.abyssEdgeEast, world.abyssEdgeNorth));
            else if (transform.position.y <= world.abyssEdgeSouth)
                distanceFromEdge =
                    Vector2.Distance(transform.position, new Vector2(world.abyssEdgeEast, world.abyssEdgeSouth));
            else
                distanceFromEdge = Vector2.Distance(transform.position,
                    new Vector2(world.abyssEdgeEast, transform.position.y));
        }

        // Example with the north edge at 5: an object at (0, 6.5) is 1.5 away, so the blend factor
        // is 0.5. The tint is halfway between close and far, and shadow brightness is 0.7.
        // Distances of 3 or more clamp to the far tint and 0.5.
        if (distanceFromEdge > 0f)
        {
            Color tint = Color.Lerp(
                world.worldInfoDefinition.abyssTintClose,
                world.worldInfoDefinition.abyssTintFar,
                Mathf.InverseLerp(0f, 3f, distanceFromEdge)
            );
            float shadowBrightness = Mathf.Lerp(0.9f, 0.5f, Mathf.InverseLerp(0f, 3f, distanceFromEdge));

            SpriteRenderer[] renderers = transform.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer renderer in renderers)
            {
                // Renderers whose name contains Shadow (case-sensitive) keep their colour and have
                // only their alpha scaled. All others, this object's own included, are multiplied
                // by the tint.
                if (renderer.name.Contains("Shadow"))
                    renderer.color = ColorUtils.ColorAlpha(renderer.color, renderer.color.a * shadowBrightness);
                else
                    renderer.color *= tint;
            }
        }
    }

    private void OnDestroy()
    {
        // Removes this object from the avatar's trigger set so the avatar doesn't keep a reference
        // to a destroyed object.
        if (Game.Session.playerAvatar.IsInWorldObjectTrigger(this))
            Game.Session.playerAvatar.PullOutWorldObjectTrigger(this);
    }
}
