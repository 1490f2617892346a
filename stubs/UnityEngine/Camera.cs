// Stand-in for the engine's (UnityEngine) Camera: perspective and orthographic projection between the screen and
// the world; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Maps points through the whole screen, while Unity uses the camera's viewport rectangle and
	/// its aspect, so a camera with a partial viewport projects differently here.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5, depth;
		public bool orthographic;
		float? aspectOverride;
		public float aspect { get { return aspectOverride ?? (float)Screen.width / Screen.height; } set { aspectOverride = value; } }

		public static Camera main {
			get {
				GameObject g = Engine.Live().FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null && o.GetComponent<Camera>().enabled);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

		// Camera space looks down -z, as the engine's worldToCameraMatrix does.
		public Matrix4x4 worldToCameraMatrix {
			get {
				Matrix4x4 inv = Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(transform.rotation), Vector3.one) * Matrix4x4.TRS(-transform.position, Quaternion.identity, Vector3.one);
				return Matrix4x4.Scale(new Vector3(1, 1, -1)) * inv;
			}
		}

		// Half the view's size at one unit in front of the camera (perspective) or in all (orthographic).
		Vector2 HalfExtent(float depthAhead) {
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depthAhead;
			return new Vector2(h * aspect, h);
		}
		Vector2 Ndc(Vector3 screen) { return new Vector2(screen.x / Screen.width * 2 - 1, screen.y / Screen.height * 2 - 1); }

		public Vector3 WorldToScreenPoint(Vector3 world) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			Vector2 half = HalfExtent(p.z);
			if (half.y == 0) half = new Vector2(1e-6f, 1e-6f);
			return new Vector3((p.x / half.x + 1) * 0.5f * Screen.width, (p.y / half.y + 1) * 0.5f * Screen.height, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 screen) {
			Vector2 ndc = Ndc(screen), half = HalfExtent(screen.z);
			return transform.position + transform.rotation * new Vector3(ndc.x * half.x, ndc.y * half.y, screen.z);
		}
		public Ray ScreenPointToRay(Vector3 screen) {
			Vector2 ndc = Ndc(screen);
			if (orthographic) {
				Vector2 half = HalfExtent(1);
				return new Ray(transform.position + transform.rotation * new Vector3(ndc.x * half.x, ndc.y * half.y, nearClipPlane), transform.forward);
			}
			Vector2 h = HalfExtent(1);
			Vector3 dir = transform.rotation * new Vector3(ndc.x * h.x, ndc.y * h.y, 1);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}
	}
}
