// Stand-in for UnityEngine's rendering types (Unity 4): Renderer family, Material, Shader, Texture, Mesh, MeshFilter, Projector, RenderSettings, GL, Terrain. They keep their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader carrying that name in this stub, unlike Unity, which returns
		/// null when no shader by that name is found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public partial class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		internal Component owner;
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }

		T Get<T>(string n, T d) { object v; return props.TryGetValue(n, out v) ? (T)v : d; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { props["_MainTex"] = value; } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex.offset", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex.scale", Vector2.one); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>
		/// The pass is ignored and true is returned in this stub, whereas Unity activates that
		/// shader pass for the next draw calls.
		/// </summary>
		public bool SetPass(int pass) { return true; }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float f) { props[n] = f; }
		public void SetTextureOffset(string n, Vector2 v) { props[n + ".offset"] = v; }
		public void SetTextureScale(string n, Vector2 v) { props[n + ".scale"] = v; }
	}

	public partial class Texture : Object
	{
		public int width, height;
	}

	public sealed partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public static Texture2D whiteTexture = new Texture2D(4, 4) { name = "white" };
	}

	public sealed partial class RenderTexture : Texture
	{
	}

	public sealed partial class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		int[] _triangles = new int[0];
		internal Component owner;
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		/// <summary>
		/// The submesh index is ignored and the whole triangle list is replaced in this stub,
		/// unlike Unity, which sets the triangles of that submesh only.
		/// </summary>
		public void SetTriangles(int[] triangles, int submesh) { this.triangles = triangles; }
		internal Mesh Copy() { var m = new Mesh(); m.name = name; m._vertices = _vertices; m._normals = _normals; m._uv = _uv; m._triangles = _triangles; return m; }
	}

	public sealed partial class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// as in Unity: the first use of .mesh gives this filter a copy of its own
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || sharedMesh.owner != this) {
					sharedMesh = sharedMesh != null ? sharedMesh.Copy() : new Mesh();
					sharedMesh.owner = this;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		// as in Unity: the first use of .material gives this renderer a copy of its own
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.owner != this) {
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					sharedMaterial.owner = this;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		/// <summary>
		/// Only the enabled flag and hierarchy activity are checked in this stub, while Unity
		/// reports whether any camera currently sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public sealed partial class MeshRenderer : Renderer
	{
	}

	public sealed partial class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed partial class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1, endWidth = 1;
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public sealed partial class TrailRenderer : Renderer
	{
		public float time = 5;
	}

	public sealed partial class Projector : Behaviour
	{
		public float orthographicSize = 10;
		public Material material;
		// the old name the scripts also use
		public float orthoGraphicSize { get { return orthographicSize; } set { orthographicSize = value; } }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public sealed partial class RenderSettings : Object
	{
		public static bool fog;
		public static Color fogColor = Color.gray;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogDensity = 0.01f, fogStartDistance, fogEndDistance = 300;
	}

	// immediate-mode drawing: accepted and drawn nowhere
	public sealed partial class GL
	{
		public const int TRIANGLES = 4, QUADS = 7, LINES = 1;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
	}

	public sealed partial class Terrain : MonoBehaviour
	{
	}
}
