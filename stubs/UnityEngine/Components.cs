// Stand-in for the Unity engine (UnityEngine): camera, 2D physics, renderers, animation, sound and UI
// components. State only: nothing is drawn or heard, and physics is not simulated.
using System;
using System.Linq;

namespace UnityEngine {

	public class Camera : Behaviour {
		public float orthographicSize { get; set; }

		/// <summary>
		/// The first active camera on an object tagged "MainCamera".
		/// </summary>
		public static Camera main {
			get { return Engine.LiveObjects ().Where (go => go.tag == "MainCamera").Select (go => go.GetComponent<Camera> ()).FirstOrDefault (c => c); }
		}

		public int pixelWidth {
			get { return Screen.width; }
		}

		public int pixelHeight {
			get { return Screen.height; }
		}

		/// <summary>
		/// Orthographic: the screen's centre is the camera's position and its height is twice
		/// orthographicSize.
		/// </summary>
		public Vector3 ScreenToWorldPoint (Vector3 point) {
			float unitsPerPixel = 2f * orthographicSize / pixelHeight;
			Vector3 camera = transform.position;
			return new Vector3 (camera.x + (point.x - pixelWidth / 2f) * unitsPerPixel, camera.y + (point.y - pixelHeight / 2f) * unitsPerPixel, camera.z + point.z);
		}
	}

	/// <summary>
	/// Velocity is kept as set: bodies are not moved or pulled by gravity.
	/// </summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity { get; set; }

		public void AddForce (Vector2 force, ForceMode2D mode) {
			velocity += force;
		}
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; } = new Vector2 (1f, 1f);
	}

	public static class Physics2D {
		/// <summary>
		/// The first enabled box collider on an active object of a layer in the mask whose box meets
		/// the circle.
		/// </summary>
		public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask) {
			foreach (GameObject go in Engine.LiveObjects ()) {
				if ((layerMask & (1 << go.layer)) == 0) {
					continue;
				}
				foreach (BoxCollider2D box in go.components.OfType<BoxCollider2D> ()) {
					Vector3 scale = go.transform.localScale;
					Vector2 centre = (Vector2)go.transform.position + box.offset;
					float halfWidth = box.size.x * Math.Abs (scale.x) / 2f;
					float halfHeight = box.size.y * Math.Abs (scale.y) / 2f;
					float dx = point.x - Math.Max (centre.x - halfWidth, Math.Min (point.x, centre.x + halfWidth));
					float dy = point.y - Math.Max (centre.y - halfHeight, Math.Min (point.y, centre.y + halfHeight));
					if (box.enabled && dx * dx + dy * dy <= radius * radius) {
						return box;
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Made by the host, which sends it with OnCollisionEnter2D, Stay2D or Exit2D.
	/// </summary>
	public class Collision2D {
		public GameObject gameObject { get; set; }
		public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
	}

	public struct ContactPoint2D {
		public Vector2 point { get; set; }
	}

	public class Texture : Object {
	}

	public class Sprite : Object {
	}

	public class Material {
		public Vector2 mainTextureScale { get; set; }
		public Vector2 mainTextureOffset { get; set; }

		public void SetTexture (int nameID, Texture value) {
		}
	}

	public class Renderer : Component {
		public Material material { get; set; } = new Material ();
	}

	public class SpriteRenderer : Renderer {
		public Color color { get; set; } = new Color (1f, 1f, 1f);
		public Sprite sprite { get; set; }
	}

	public class Animator : Behaviour {
		public void Play (string stateName) {
		}

		public void Play (string stateName, int layer, float normalizedTime) {
		}

		public void SetTrigger (string name) {
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class AudioListener : Behaviour {
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text { get; set; }
		public Color color { get; set; } = new Color (1f, 1f, 1f);
	}

	public class Image : Behaviour {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color (1f, 1f, 1f);
	}

	public class Button : Behaviour {
	}
}
