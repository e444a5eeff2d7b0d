using UnityEngine;

/// <summary>
/// One per gameplay scene: its navigation, its info and the edges past which the abyss begins.
/// </summary>
public class World : MonoBehaviour
{
    public PolyNav2D polyNav;
    public WorldInfoDefinition worldInfoDefinition;

    public float abyssEdgeNorth;
    public float abyssEdgeSouth;
    public float abyssEdgeEast;
    public float abyssEdgeWest;

    /// <summary>
    /// Lower on screen sorts in front: y 1.5 gives -150.
    /// </summary>
    public static int GetSortOrderByPos(Vector3 position)
    {
        return -Mathf.RoundToInt(position.y * 100f);
    }
}
