/*
 * Adds nothing to WorldBehavior; it only gives that behaviour its own type.
 */
using UnityEngine;

public class CollectableWB : WorldBehavior
{
}
