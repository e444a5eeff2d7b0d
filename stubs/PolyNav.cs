// Stand-in for the PolyNav path-finding package: only the members the game's scripts call. It
// keeps the obstacles' settings and finds no paths.
using UnityEngine;

public class PolyNav2D : MonoBehaviour {
}

public class PolyNavObstacle : MonoBehaviour {
	public enum ShapeType { Polygon, Box }

	public ShapeType shapeType;
	Collider2D _collider;

	public void SetCollider(Collider2D collider) {
		_collider = collider;
	}
}
