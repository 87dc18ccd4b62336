// Stand-in for Unity's built-in components the game touches (Camera, Collider, Animator,
// AudioSource, TextMesh) and for ScriptableObject. Nothing is drawn, played or simulated.
namespace UnityEngine
{
	// An orthographic camera whose height spans two world units, the way the UI camera is set up.
	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;

		// The first enabled, active camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera tCamera in FindObjectsOfType<Camera>())
				{
					if (tCamera.enabled && tCamera.gameObject.tag == "MainCamera")
					{
						return tCamera;
					}
				}
				return null;
			}
		}

		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		public Vector3 ScreenToWorldPoint(Vector3 aPoint)
		{
			float tUnit = 2f / Screen.height;
			return transform.position + new Vector3((aPoint.x - Screen.width / 2f) * tUnit, (aPoint.y - Screen.height / 2f) * tUnit, aPoint.z);
		}
	}

	// Bounds are a point at the object's position: no shape is simulated.
	public class Collider : Component
	{
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class Animator : Behaviour
	{
		public float speed;
		public void SetBool(string aName, bool aValue) { }
	}

	public class AudioSource : Behaviour { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class ScriptableObject : Object { }
}
