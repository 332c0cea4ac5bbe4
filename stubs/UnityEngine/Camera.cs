// Stand-in for UnityEngine.Camera: projection maths only (no rendering), written for this project.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal static readonly List<Camera> cameras = new List<Camera>();
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;

		public Camera() { cameras.Add(this); }

		static IEnumerable<Camera> Live { get { return cameras.Where(c => c && c.enabled && c.gameObject.activeInHierarchy); } }
		public static Camera main { get { return Live.FirstOrDefault(c => c.tag == "MainCamera"); } }
		public static Camera current { get { return Live.FirstOrDefault(); } }
		public static Camera[] allCameras { get { return Live.ToArray(); } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Half extents of the view at distance 1 (perspective) or in world units (orthographic).</summary>
		Vector2 Half(float depth)
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half(Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z);
			return new Vector3(0.5f + l.x / h.x * 0.5f, 0.5f + l.y / h.y * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = Half(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * h.x, (v.y - 0.5f) * 2 * h.y, v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			// Screen points here span the whole screen, while Unity maps them through the camera's
			// pixel rect, so the two agree only when that camera covers the full screen.
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1));
			return new Ray(near, far - near);
		}
	}
}
