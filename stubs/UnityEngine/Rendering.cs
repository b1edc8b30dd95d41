// Stand-in for Unity's rendering, 2D physics and animation components. Nothing is drawn: art is a blank
// placeholder, the camera maps world and screen orthographically, colliders are boxes that touches and
// rays find, and an Animator's state plays for half a second from its start (the component's making or Play);
// a cursor moves to where it is sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int _width = 4, _height = 4;
		public int width { get { return _width; } }
		public int height { get { return _height; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int a_width, int a_height) { _width = a_width; _height = a_height; }

		/// <summary>Nothing is drawn, so a pixel is not kept.</summary>
		public void SetPixel(int a_x, int a_y, Color a_color) { }

		/// <summary>Nothing is drawn, so nothing is uploaded.</summary>
		public void Apply() { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader with the name asked for, even when no such shader exists;
		/// Unity returns null in that case.
		/// </summary>
		public static Shader Find(string a_name) { return new Shader { name = a_name }; }
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Font : Object
	{
		public Material material { get; } = new Material();
	}

	public class Sprite : Object
	{
		Texture2D _texture;
		Rect _rect;
		Vector2 _pivot;
		float _pixels_per_unit = 100f;

		public Texture2D texture { get { return _texture; } }
		public Rect rect { get { return _rect; } }
		public Vector2 pivot { get { return _pivot; } }
		/// <summary>
		/// Centred on the origin whatever the pivot, while Unity's sprite bounds move with the
		/// pivot; a 200-pixel-wide rect at 100 pixels per unit is 2 units wide.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(_rect.width / _pixels_per_unit, _rect.height / _pixels_per_unit, 0f)); } }

		public static Sprite Create(Texture2D a_texture, Rect a_rect, Vector2 a_pivot, float a_pixels_per_unit = 100f)
		{
			return new Sprite { _texture = a_texture, _rect = a_rect, _pivot = a_pivot, _pixels_per_unit = a_pixels_per_unit, name = a_texture == null ? "" : a_texture.name };
		}
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		Material _material;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isVisible { get { return _enabled && gameObject.activeInHierarchy; } }
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				return new Bounds(transform.position, Vector3.Scale(sprite.bounds.size, transform.lossyScale));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> _positions = new List<Vector3>();
		public float startWidth { get; set; }
		public float endWidth { get; set; }

		public void SetVertexCount(int a_count)
		{
			while (_positions.Count < a_count) _positions.Add(Vector3.zero);
			if (_positions.Count > a_count) _positions.RemoveRange(a_count, _positions.Count - a_count);
		}

		public void SetPosition(int a_index, Vector3 a_position) { _positions[a_index] = a_position; }

		public void SetWidth(float a_start, float a_end) { startWidth = a_start; endWidth = a_end; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextAlignment { Left, Center, Right }

	/// <summary>A text shown in the world: what the player's screen reads.</summary>
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
	}

	public class CanvasRenderer : Component
	{
		float _alpha = 1f;
		public float GetAlpha() { return _alpha; }
		public void SetAlpha(float a_alpha) { _alpha = a_alpha; }
	}

	/// <summary>A cursor on the screen: MoveTo takes it to a point in a_time seconds, in a straight line (the easing is not drawn).</summary>
	public class Cursor : MonoBehaviour
	{
		public void MoveTo(Vector2 a_position, float a_time, System.Enum a_ease)
		{
			StopAllCoroutines();
			StartCoroutine(Move(new Vector3(a_position.x, a_position.y, transform.position.z), a_time));
		}

		System.Collections.IEnumerator Move(Vector3 a_to, float a_time)
		{
			Vector3 from = transform.position;
			for (float t = 0f; t < a_time; t += Time.deltaTime)
			{
				transform.position = Vector3.Lerp(from, a_to, t / a_time);
				yield return null;
			}
			transform.position = a_to;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5.68f;
		public bool orthographic { get; set; } = true;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }

		public static Camera[] allCameras
		{
			get { return Engine.AllSceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		/// <summary>
		/// Always orthographic and ignores the camera's rotation, even when orthographic is false;
		/// Unity projects in perspective in that case.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 a_world)
		{
			Vector3 d = a_world - transform.position;
			return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 a_screen)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (a_screen.x - Screen.width / 2f) * UnitsPerPixel, p.y + (a_screen.y - Screen.height / 2f) * UnitsPerPixel, p.z + a_screen.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 a_world)
		{
			Vector3 s = WorldToScreenPoint(a_world);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 a_viewport)
		{
			return ScreenToWorldPoint(new Vector3(a_viewport.x * Screen.width, a_viewport.y * Screen.height, a_viewport.z));
		}
	}

	public struct AnimatorStateInfo
	{
		internal float _normalized_time;
		public float normalizedTime { get { return _normalized_time; } }
		/// <summary>
		/// Every name matches here; Unity compares the name with the state that is playing.
		/// </summary>
		public bool IsName(string a_name) { return true; }
	}

	public class Animator : Behaviour
	{
		/// <summary>Every state's length: there are no clips.</summary>
		const float STATE_LENGTH = 0.5f;
		float _start = Time.time;

		public void Play(string a_state, int a_layer = -1, float a_normalized_time = 0f) { _start = Time.time - a_normalized_time * STATE_LENGTH; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int a_layer) { return new AnimatorStateInfo { _normalized_time = (Time.time - _start) / STATE_LENGTH }; }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, Vector3.zero); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(offset), Vector3.Scale(size, transform.lossyScale)); }
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		/// <summary>
		/// The force is added straight to the velocity, with no mass or time step; Unity applies it
		/// through the physics simulation.
		/// </summary>
		public void AddForce(Vector2 a_force) { velocity += a_force; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public float distance { get; internal set; }
		public static implicit operator bool(RaycastHit2D a_hit) { return a_hit.collider != null; }
	}

	public static class Physics2D
	{
		static IEnumerable<Collider2D> At(Vector2 a_point, int a_mask)
		{
			return Engine.AllSceneObjects().Where(go => go.activeInHierarchy && (a_mask & (1 << go.layer)) != 0)
				.SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled && c.bounds.Contains(new Vector3(a_point.x, a_point.y, c.bounds.center.z)));
		}

		public static Collider2D OverlapPoint(Vector2 a_point) { return At(a_point, -1).LastOrDefault(); }

		/// <summary>A ray from a point: the last collider drawn there is hit.</summary>
		public static RaycastHit2D Raycast(Vector2 a_origin, Vector2 a_direction, float a_distance = float.PositiveInfinity, int a_mask = -1)
		{
			// Direction and distance are ignored: only colliders that contain the origin can be
			// hit, and distance is always 0; Unity casts along the direction.
			return new RaycastHit2D { collider = At(a_origin, a_mask).LastOrDefault(), distance = 0f };
		}
	}
}
