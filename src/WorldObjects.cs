/*
 * Holds painting settings that Awake switches off and clears at runtime, so values set in the
 * Inspector are not carried into play.
 */
using UnityEngine;
using BriroVia;

public class WorldObjects : MonoBehaviour
{
    public bool paintMode;
    public string paintObjectName;
    public bool paintUnderLayer;
    public Sprite[] paintSprites;
    public WorldObject[] paintPrefabs;

    private void Awake()
    {
        paintMode = false;

        paintObjectName = null;
        paintUnderLayer = false;
        paintSprites = null;
        paintPrefabs = null;
    }
}
