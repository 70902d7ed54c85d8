/*
 * Declares three collider shapes, Sphere, Capsule and Ray, backed by int.
 */
namespace Pathfinding {
	public enum ColliderType : int {
		Sphere,
		Capsule,
		Ray
	}
}
