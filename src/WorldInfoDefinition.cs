/*
 * Abyss settings of a world; WorldManager uses the prefab library's default when none is set.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldInfoDefinition : Definition {
	public bool hasAbyss;
	public Color abyssTintClose;
	public Color abyssTintFar;
}
