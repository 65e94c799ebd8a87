// Stand-in for the engine's built-in components and assets. There is no renderer or sound device:
// each keeps its state so it can be read back. BoxCollider takes part in the engine's overlap check.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static Camera first;
		public Color backgroundColor;
		public float orthographicSize = 5f, aspect = 16f / 9f;

		public Camera ()
		{
			if (first is null) {
				first = this;
			}
		}

		public static Camera main { get { return first; } }

		// For an orthographic camera: 0 to 1 across the view.
		public Vector3 WorldToViewportPoint (Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3 (d.x / (2f * orthographicSize * aspect) + 0.5f, d.y / (2f * orthographicSize) + 0.5f, d.z);
		}
	}

	public class Light : Behaviour
	{
		public float intensity;
	}

	public class Texture2D : Object
	{
	}

	public class Material : Object
	{
		public Color color;
		public Texture2D mainTexture;
	}

	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}
	}

	public class Animation : Behaviour
	{
		public string playing;

		public void Play (string clip)
		{
			playing = clip;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one, center;

		internal bool Overlaps (BoxCollider other)
		{
			Vector3 a = transform.position + center, b = other.transform.position + other.center;
			return Mathf.Abs (a.x - b.x) * 2f < size.x + other.size.x && Mathf.Abs (a.y - b.y) * 2f < size.y + other.size.y;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}
}
