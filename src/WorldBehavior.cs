using UnityEngine;

/// <summary>
/// A behaviour of a world object; any one of them can refuse interaction.
/// </summary>
public class WorldBehavior : MonoBehaviour
{
    public bool canInteract = true;

    private void Awake()
    {
        GetComponent<WorldObject>().LinkWorldBehavior(this);
    }
}
