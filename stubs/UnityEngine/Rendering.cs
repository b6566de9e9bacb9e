// Stand-in for the game engine (UnityEngine): the rendering parts, kept as plain data. Nothing is
// drawn; cameras only map between screen and world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Cameras map screen points to world points and rays through their transform and Screen,
	/// renderers and mesh filters hand out a material or mesh, and the other types only hold
	/// values.
	/// </summary>
	public enum RenderingPath
	{
		UsePlayerSettings = -1,
		VertexLit = 0,
		Forward = 1,
		DeferredLighting = 2
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

		/// <summary>
		/// The first enabled camera tagged "MainCamera" on an active object.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.cameras)
				{
					if (!c.m_Destroyed && c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary>
		/// Half the view's height at distance 1 (perspective) or in units (orthographic).
		/// </summary>
		private float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * h * aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3((local.x / (h * aspect) + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
			}
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
		}
	}

	public enum LightType
	{
		Spot,
		Directional,
		Point
	}

	public enum LightShadows
	{
		None,
		Hard,
		Soft
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public float range = 10f;
		public LightType type = LightType.Spot;
		public LightShadows shadows = LightShadows.None;
	}

	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material m_Material;
		private bool m_Instanced;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>
		/// The first read after an assignment gives this renderer its own copy of the material.
		/// </summary>
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_Material = m_Material == null ? new Material((Shader)null) : new Material(m_Material);
					m_Instanced = true;
				}
				return m_Material;
			}
			set { m_Material = value; m_Instanced = false; }
		}

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; m_Instanced = false; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		public void SetVertexCount(int count)
		{
		}

		public void SetWidth(float start, float end)
		{
		}

		public void SetPosition(int index, Vector3 position)
		{
		}
	}

	public class MeshFilter : Component
	{
		[SerializeField] private Mesh m_Mesh;

		/// <summary>
		/// Makes a mesh when there is none.
		/// </summary>
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
				{
					m_Mesh = new Mesh();
				}
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}
	}

	public class Mesh : Object
	{
		/// <summary>
		/// Plain arrays, so changing an element changes the mesh, while the engine's vertices gives
		/// a copy; setting triangles here leaves bounds alone, where the engine recalculates them.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}

		/// <summary>
		/// The meshes the game builds are flat and already carry their normals.
		/// </summary>
		public void RecalculateNormals()
		{
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Gives a new shader for any name, known or not; the engine's Find gives null when no
			// shader has that name.
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
			m_Colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
		}

		public Color color
		{
			get { return m_Colors["_Color"]; }
			set { m_Colors["_Color"] = value; }
		}

		public bool HasProperty(string propertyName)
		{
			// True only for "_Color" and names set with SetColor; the engine asks the shader,
			// whatever has been set.
			return m_Colors.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color value)
		{
			m_Colors[propertyName] = value;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public class Texture2D : Texture
	{
		private readonly Color[] m_Pixels;
		public FilterMode filterMode = FilterMode.Bilinear;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			m_Pixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			return m_Pixels[y * width + x];
		}

		public void Apply()
		{
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] private bool m_Playing;
		public bool enableEmission = true;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			m_Playing = true;
		}

		public void Pause()
		{
			m_Playing = false;
		}
	}
}
