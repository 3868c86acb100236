// A stand-in for the Unity engine, not the engine itself: the components that the game's scripts
// use, and 2D hit tests. Nothing is drawn; the stand-in player prints texts and sprite names.
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
	}

	public class Material
	{
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color color)
		{
			colors[name] = color;
		}

		public Color GetColor(string name)
		{
			Color color;
			return colors.TryGetValue(name, out color) ? color : Color.white;
		}
	}

	public class Renderer : Component
	{
		private Material ownMaterial;

		public Material material {
			get {
				if (ownMaterial == null) {
					ownMaterial = new Material();
				}
				return ownMaterial;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	// Missing art: a blank placeholder that has only a name.
	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public class Collider2D : Component
	{
		public bool enabled = true;

		internal virtual bool holds(Vector2 point)
		{
			return false;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		// The box is centred on the object and keeps its size whatever the object's scale.
		internal override bool holds(Vector2 point)
		{
			Vector3 centre = transform.position;
			return System.Math.Abs(point.x - centre.x) <= size.x / 2 && System.Math.Abs(point.y - centre.y) <= size.y / 2;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		// With a zero direction: a hit for each enabled collider of an active object under the point.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (GameObject go in Engine.scene) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Collider2D collider in go.transform.GetComponents<Collider2D>()) {
					if (collider.enabled && collider.holds(origin)) {
						hits.Add(new RaycastHit2D { collider = collider });
					}
				}
			}
			return hits.ToArray();
		}
	}

	public class Camera : Component
	{
		// The active camera tagged MainCamera.
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		// Screen and world are one plane here.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	// A device stand-in: it tells the host which of its object's sources played.
	public class AudioSource : Component
	{
		public float time;

		public void Play()
		{
			int index = System.Array.IndexOf(GetComponents<AudioSource>(), this);
			Engine.reports.Add("sound " + index);
		}
	}
}
