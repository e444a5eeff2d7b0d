/*
 * Declares an empty component with no fields or methods of its own.
 */
using BriroVia;
using UnityEngine;

public class WorldControl : MonoBehaviour
{
    
}
