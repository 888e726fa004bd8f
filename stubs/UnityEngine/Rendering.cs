// Stands in for the parts of UnityEngine that draw: renderers, materials, particles, text meshes,
// GUIText and textures. Nothing is drawn headless; each keeps the values the code sets and reads.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material instance;

		public bool enabled { get; set; } = true;

		// Like Unity, the first read gives this renderer a material of its own, so a tint on one
		// object (or on a copy made by Instantiate) leaves the others alone.
		public Material material
		{
			get
			{
				if (instance == null || instance.owner != this)
				{
					instance = instance == null ? new Material() : new Material(instance);
					instance.owner = this;
				}
				return instance;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer
	{
		// How far stretched particles are drawn along their motion.
		public float lengthScale { get; set; } = 2f;
	}

	public class Material : Object
	{
		internal Renderer owner;

		internal Material() { color = Color.white; }
		public Material(Material source) { color = source.color; }

		// A writable property: HOTween tweens it by name.
		public Color color { get; set; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;

		// No particles are simulated, so emitting and clearing have nothing to act on.
		public void Play() { }
		public void Play(bool withChildren) { }
		public void Stop(bool withChildren) { }
		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text { get; set; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
