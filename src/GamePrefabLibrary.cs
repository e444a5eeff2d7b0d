/*
 * Holds inspector-assigned prefabs, a cutscene, a material and default world info.
 */
using UnityEngine;

public class GamePrefabLibrary : MonoBehaviour {
	public WorldInfoDefinition defaultWorldInfoDefinition;

	public CollectableWB collectable;
	public Particle2D particle;
	public Particle2D particleAlt;

	public Cutscene cutsceneDismissFollowers;
	public Material particlesMaterial;
}
