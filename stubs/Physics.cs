// Stand-in for the Unity engine: the screen, a perspective camera, rays and box colliders.
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		float Tan => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.TransformPoint(new Vector3(
			(2 * p.x / Screen.width - 1) * Tan * Screen.width / Screen.height * p.z, (2 * p.y / Screen.height - 1) * Tan * p.z, p.z));

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var l = transform.InverseTransformPoint(p);
			return new Vector3((l.x / (l.z * Tan * Screen.width / Screen.height) + 1) * Screen.width / 2,
				(l.y / (l.z * Tan) + 1) * Screen.height / 2, l.z);
		}

		public Ray ScreenPointToRay(Vector3 p) =>
			new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public class BoxCollider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public BoxCollider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (var box in GameObject.all.Where(g => g.activeSelf && (layerMask & 1 << g.layer) != 0)
				.Select(g => g.GetComponent<BoxCollider>()).Where(b => b != null))
			{
				// The box is centred on the transform's position and ignores its rotation and
				// scale, unlike Unity, whose box colliders have a centre offset and turn and scale
				// with their transform.
				N.Vector3 o = ray.origin, d = ray.direction, c = box.transform.position, h = box.size * 0.5f;
				var near = N.Vector3.Min((c - h - o) / d, (c + h - o) / d);
				var far = N.Vector3.Max((c - h - o) / d, (c + h - o) / d);
				float enter = System.Math.Max(0, System.Math.Max(near.X, System.Math.Max(near.Y, near.Z)));
				float exit = System.Math.Min(far.X, System.Math.Min(far.Y, far.Z));
				if (enter <= exit && enter < nearest)
				{
					nearest = enter;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, collider = box };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
