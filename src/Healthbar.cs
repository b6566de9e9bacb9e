/*
 * Draws a flat rectangular bar whose length follows a 0–100 fill level, with an optional colour
 * tint blended by that level. Public fields are compared against cached _old copies whenever a
 * property setter runs or Update polls. On any difference the level is clamped, every cache is
 * refreshed and CreateMesh rebuilds the mesh. Awake seeds the caches and builds once, and because
 * the class also runs in edit mode, CreateMesh assigns per-instance mesh and material in play mode
 * but shared ones in the editor.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class Healthbar : MonoBehaviour

{
    /// <summary>
    /// Set by Awake only when it had to add the component; otherwise CreateMesh fetches it on first
    /// use.
    /// </summary>
    private MeshRenderer _renderer;

    private MeshFilter _filter;
    /// <summary>
    /// Mesh from the last build, destroyed before each rebuild so old meshes do not accumulate.
    /// </summary>
    private Mesh mesh;
    public Material _material;
    /// <summary>
    /// The _old fields hold the values used by the last build, and CheckForUpdate rebuilds only
    /// when a public field differs from its copy.
    /// </summary>
    private Material _oldMaterial;
    /// <summary>
    /// Material instance made by the last play-mode tinted build, kept so the next build can
    /// destroy it.
    /// </summary>
    private Material _materialCopy;
    private bool _oldChangeColor;
    private Color _oldColor0;
    private Color _oldColor1;
    public bool _changeColor;
    public float _width = 3f;
    public float _length = 10f;
    /// <summary>
    /// Fill percentage. CheckForUpdate clamps it to 0..100 before building, but the field may hold
    /// any value until then.
    /// </summary>
    public float _level = 100f;
    /// <summary>
    /// True keeps the full tile count across the bar, so the texture squeezes as the bar shortens;
    /// false scales the UVs with level, so the texture is cut off instead.
    /// </summary>
    public bool _keepUVs = true;
    private float _oldWidth = 3f;
    private float _oldLevel = 100f;
    private bool _oldKeepUVs = true;
    private float _oldLength = 10f;

    /// <summary>
    /// In the editor Update always polls. When this is false in play mode, only property setters
    /// trigger a rebuild.
    /// </summary>
    public bool updateEveryFrame = true;

    public Color color0 = Color.green;
    public Color color1 = Color.red;
    public float _textureTiles = 1f;
    private float _oldTextureTiles = 1f;

    /// <summary>
    /// The getter returns the colour of the last build, so a direct change to color0 shows up only
    /// after it has been applied.
    /// </summary>
    public Color Color0
    {
        get
        {
            return _oldColor0;
        }
        set
        {
            color0 = value;
            CheckForUpdate();
        }
    }

    public Color Color1
    {
        get
        {
            return _oldColor1;
        }
        set
        {
            color1 = value;
            CheckForUpdate();
        }
    }

    public bool ChangeColor
    {
        get
        {
            return _changeColor;
        }
        set
        {
            _changeColor = value;
            CheckForUpdate();
        }
    }

    public Material MainMaterial
    {
        get
        {
            return _material;
        }
        set
        {
            _material = value;
            CheckForUpdate();
        }
    }

    public float TextureTiles
    {
        get
        {
            return _textureTiles;
        }
        set
        {
            _textureTiles = value;
            CheckForUpdate();
        }
    }

    public float Width
    {
        get
        {
            return _width;
        }
        set
        {
            _width = value;
            CheckForUpdate();
        }
    }


    public float Length
    {
        get
        {
            return _length;
        }
        set
        {
            _length = value;
            CheckForUpdate();
        }
    }

    public bool KeepUVs
    {
        get
        {
            return _keepUVs;
        }
        set
        {
            _keepUVs = value;
            CheckForUpdate();
        }
    }

    public float Level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
            CheckForUpdate();
        }
    }

    /// <summary>
    /// The clamped level is what gets cached, so setting Level to 150 builds at 100 and leaves both
    /// _level and _oldLevel at 100, and later polls see no difference.
    /// </summary>
    private void CheckForUpdate()
    {
        if (((_oldWidth != this._width || _oldLevel != this._level) || (_oldKeepUVs != _keepUVs || _oldMaterial != _material || _oldChangeColor != _changeColor || _oldColor0 != color0 || _oldColor1 != color1)) || (_oldLength != _length || _oldTextureTiles != _textureTiles))
        {
            if (this._level < 0f)
            {
                this._level = 0f;
            }
            else if (this._level > 100f)
            {
                this._level = 100f;
            }
            this._oldWidth = this._width;
            this._oldLevel = this._level;
            this._oldKeepUVs = this._keepUVs;
            this._oldMaterial = this._material;
            this._oldChangeColor = _changeColor;
            _oldColor0 = color0;
            _oldColor1 = color1;
            _oldLength = _length;
            _oldTextureTiles = _textureTiles;
            this.CreateMesh();
        }
    }

    /// <summary>
    /// Seeding every cache before the first build means the first Update poll finds no difference
    /// and skips a second rebuild. The level is not clamped on this path.
    /// </summary>
    private void Awake()
    {
        if (!GetComponent<MeshRenderer>())
        {
            _renderer = gameObject.AddComponent<MeshRenderer>();
        }
        if (!GetComponent<MeshFilter>())
        {
            _filter = gameObject.AddComponent<MeshFilter>();
        }

        _oldWidth = _width;
        _oldLevel = _level;
        _oldKeepUVs = _keepUVs;
        _oldMaterial = _material;
        _oldChangeColor = _changeColor;
        _oldColor0 = color0;
        _oldColor1 = color1;
        _oldLength = _length;
        _oldTextureTiles = _textureTiles;
        CreateMesh();
    }


    /// <summary>
    /// The quad runs from the origin along +x for _length * _level / 100 and up +y for _width. A
    /// length of 10 at level 40 gives x = 4.
    /// </summary>
    public void CreateMesh()
    {
        //add vertices for the outside square
        Vector3[] vertices;
        vertices = new Vector3[4];

        vertices[0] = new Vector3(0, 0, 0);
        vertices[1] = new Vector3(0, 1 *_width, 0);
        vertices[2] = new Vector3(1*_length/100*_level, 0, 0);
        vertices[3] = new Vector3(1*_length/100*_level, 1 * _width, 0);

        int[] tris = new int[6];

        // Triangles 0-1-3 and 0-3-2 split the quad along its 0-3 diagonal.
        tris[0] = 0;
        tris[1] = 1;
        tris[2] = 3;

        tris[3] = 0;
        tris[4] = 3;
        tris[5] = 2;
        
        // Every normal is +z, though RecalculateNormals further down replaces them from the
        // triangle winding.
        Vector3[] normals = new Vector3[vertices.Length];
        for (int i = 0; i < normals.Length; i++)
        {
            normals[i] = new Vector3(0, 0, 1);
        }

        Vector2[] uvs = new Vector2[4];

        // With 2 tiles at level 50, u reaches 2 when UVs are kept and 1 otherwise.
        if (_keepUVs)
        {
            uvs[0] = new Vector2(0, 0);
            uvs[1] = new Vector2(0, 1);
            uvs[2] = new Vector2(1*_textureTiles, 0);
            uvs[3] = new Vector2(1*_textureTiles, 1);
        }
        else
        {
            uvs[0] = new Vector2(0, 0);
            uvs[1] = new Vector2(0, 1);
            uvs[2] = new Vector2(1 * _textureTiles / 100*_level, 0);
            uvs[3] = new Vector2(1 * _textureTiles / 100 * _level, 1);
        }
        // Edit mode needs DestroyImmediate, because deferred Destroy is the play-mode call.
        if (Application.isPlaying) { UnityEngine.Object.Destroy(mesh); } else { DestroyImmediate(mesh); }
        mesh = new Mesh();
        mesh.vertices = vertices;

        mesh.normals = normals;
        mesh.triangles = tris;
        mesh.uv = uvs;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        // In play mode .mesh and .material give this object its own instances. In the editor the
        // shared slots are used, so the tint below writes into the _material asset itself.
        if (Application.isPlaying)
        {
            // The field is still null when Awake found the component already present, so it is
            // fetched here, or added if missing.
            if (_filter == null)
            {
                if (GetComponent<MeshFilter>() == null)
                {
                    gameObject.AddComponent<MeshFilter>();
                }
                _filter = GetComponent<MeshFilter>();
            }
            if (_renderer == null)
            {
                if (GetComponent<MeshRenderer>() == null)
                {
                    gameObject.AddComponent<MeshRenderer>();
                }
                _renderer = GetComponent<MeshRenderer>();
            }
            _filter.mesh = mesh;
            _renderer.material = _material;
            if (_changeColor)
            {
                // Reading .material after the assignment makes a new copy, so the last build's
                // copy is destroyed first.
                UnityEngine.Object.Destroy(_materialCopy);
                _materialCopy = _renderer.material;
                if (_renderer.material.HasProperty("_Color"))
                {
                    // Level 0 gives color0, 100 gives color1 and 25 a quarter of the way between.
                    // Materials without _Color are left untinted.
                    _renderer.material.SetColor("_Color", Color.Lerp(color0, color1, 0.01f * _level));

                }
            }
        }
        else
        {
            if (_filter == null)
            {
                if (GetComponent<MeshFilter>() == null)
                {
                    gameObject.AddComponent<MeshFilter>();
                }
                _filter = GetComponent<MeshFilter>();
            }
            if (_renderer == null)
            {
                if (GetComponent<MeshRenderer>() == null)
                {
                    gameObject.AddComponent<MeshRenderer>();
                }
                _renderer = GetComponent<MeshRenderer>();
            }
            _filter.sharedMesh = mesh;
            _renderer.sharedMaterial = _material;
            if (_changeColor)
            {
                if (_renderer.sharedMaterial.HasProperty("_Color"))
                {
                    _renderer.sharedMaterial.SetColor("_Color", Color.Lerp(color0, color1, 0.01f * _level));

                }

            }

        }


    }



    /// <summary>
    /// Polls for changed fields, including ones edited in the inspector.
    /// </summary>
    private void Update()
    {
        if (updateEveryFrame || !Application.isPlaying)
        {
            CheckForUpdate();
        }
    }
    
}
