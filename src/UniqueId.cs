using UnityEngine;

/// <summary>
/// The id under which a world object's player data is kept across scenes.
/// </summary>
public class UniqueId : MonoBehaviour
{
    public string uId;
}
