// Stand-in for the Unity engine: an orthographic camera at its transform, looking along its forward (+z).
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>
		/// Picks the first enabled camera on an active object, whatever its tag; Unity requires the
		/// MainCamera tag.
		/// </summary>
		public static Camera main
		{
			get { return Object.FindLive<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy); }
		}

		Rect Pixels { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		float HalfWidth { get { Rect p = Pixels; return orthographicSize * p.width / p.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect p = Pixels;
			return new Vector3(p.x + (l.x / HalfWidth + 1) / 2 * p.width, p.y + (l.y / orthographicSize + 1) / 2 * p.height, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = Pixels;
			Vector3 l = new Vector3(((position.x - p.x) / p.width * 2 - 1) * HalfWidth, ((position.y - p.y) / p.height * 2 - 1) * orthographicSize, position.z);
			return transform.position + transform.rotation * l;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			position.z = 0;
			return new Ray(ScreenToWorldPoint(position), transform.rotation * Vector3.forward);
		}
	}
}
