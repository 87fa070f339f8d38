// Stand-in for Unity's Camera (orthographic only), Collider/BoxCollider, Collider2D/BoxCollider2D,
// Physics.Raycast and Physics2D.GetRayIntersection: box tests in the collider's local space.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 1f;
		public bool orthographic { get; set; } = true;
		public float nearClipPlane { get; set; } = 0.3f;
		public RenderTexture targetTexture { get; set; }
		public Rect pixelRect
		{
			get { return targetTexture != null ? new Rect(0, 0, targetTexture.width, targetTexture.height) : new Rect(0, 0, Screen.width, Screen.height); }
		}
		public float aspect { get { Rect r = pixelRect; return r.height == 0 ? 1 : r.width / r.height; } }

		public static Camera main
		{
			get
			{
				var cams = Engine.FindObjects(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToList();
				// With no enabled camera tagged MainCamera, this stub falls back to the first
				// enabled camera, while Unity gives null then.
				return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
			}
		}

		// screen (pixels, origin bottom-left) -> offsets along the camera's right and up axes
		Vector3 FromScreen(Vector3 s, float depth)
		{
			Rect r = pixelRect;
			float dx = (s.x / r.width - 0.5f) * 2f * orthographicSize * aspect;
			float dy = (s.y / r.height - 0.5f) * 2f * orthographicSize;
			Quaternion q = transform.rotation;
			return transform.position + q * new Vector3(dx, dy, depth);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			// The ray is built as for an orthographic camera even when orthographic is false,
			// while Unity casts a perspective camera's rays from its eye.
			return new Ray(FromScreen(position, nearClipPlane), transform.rotation * Vector3.forward);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return FromScreen(position, position.z); }
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 d = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			Rect r = pixelRect;
			return new Vector3((d.x / (2f * orthographicSize * aspect) + 0.5f) * r.width, (d.y / (2f * orthographicSize) + 0.5f) * r.height, d.z);
		}
		/// <summary>
		/// Render draws nothing here, while Unity renders the camera's view into its target.
		/// </summary>
		public void Render() { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// The base Collider never reports a hit in this stub, while in Unity every collider shape
		/// answers Raycast.
		/// </summary>
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			// In local space the distance along the ray is the same parameter t as in world space.
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformVector(ray.direction);
			Vector3 h = size * 0.5f;
			float tmin = 0f, tmax = maxDistance;
			if (!Slab(o.x, d.x, Math.Abs(h.x), ref tmin, ref tmax) || !Slab(o.y, d.y, Math.Abs(h.y), ref tmin, ref tmax)
				|| !Slab(o.z, d.z, Math.Abs(h.z), ref tmin, ref tmax)) return false;
			hitInfo = new RaycastHit { collider = this, distance = tmin, point = ray.GetPoint(tmin) };
			return true;
		}

		static bool Slab(float o, float d, float h, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-9f) return o >= -h && o <= h;
			float t1 = (-h - o) / d, t2 = (h - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			tmin = Math.Max(tmin, t1);
			tmax = Math.Min(tmax, t2);
			return tmin <= tmax;
		}
	}

	public class Collider2D : Behaviour
	{
		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; } = Vector2.one;

		public override bool OverlapPoint(Vector2 point)
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Vector3 p = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			return Math.Abs(p.x - offset.x) <= Math.Abs(size.x) / 2 && Math.Abs(p.y - offset.y) <= Math.Abs(size.y) / 2;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Collider c in Engine.FindObjects(typeof(Collider)).Cast<Collider>())
				if (c.Raycast(ray, out RaycastHit h, maxDistance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
			return any;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
	}

	public static class Physics2D
	{
		// Each 2D collider lies in the plane z = its position.z; the nearest one whose box holds the
		// crossing point is hit.
		public static RaycastHit2D GetRayIntersection(Ray ray) { return GetRayIntersection(ray, float.PositiveInfinity); }
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance)
		{
			RaycastHit2D best = new RaycastHit2D();
			foreach (Collider2D c in Engine.FindObjects(typeof(Collider2D)).Cast<Collider2D>())
			{
				if (!c.enabled || Math.Abs(ray.direction.z) < 1e-9f) continue;
				float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
				if (t < 0 || t > distance) continue;
				Vector3 p = ray.GetPoint(t);
				if (c.OverlapPoint(p) && (best.collider == null || t < best.distance))
					best = new RaycastHit2D { collider = c, point = p, distance = t };
			}
			return best;
		}
	}
}
