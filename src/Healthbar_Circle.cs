/*
 * Draws a ring-shaped bar: a strip of quads between an inner radius and that radius plus a width,
 * swept around the z axis through a share of _maxDegrees set by a 0–100 level. Setters and Update
 * polling compare public fields against cached _old copies. On any difference CheckForUpdate
 * clamps level, segments and sweep, refreshes the caches and calls CreateMesh. CreateMesh builds
 * vertices, triangles and UVs and replaces the previous mesh. It then assigns per-instance mesh
 * and material in play mode or shared ones in the editor, optionally tinting by level.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class Healthbar_Circle : MonoBehaviour
{
    /// <summary>
    /// Set by Awake only when it had to add the component; otherwise CreateMesh fetches it on first
    /// use.
    /// </summary>
    private MeshRenderer _renderer;

    private MeshFilter _filter;
    /// <summary>
    /// Mesh from the last build, destroyed before each rebuild.
    /// </summary>
    private Mesh mesh;
    public Material _material;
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
    public float _innerRadius = 10f;
    public float _width = 3f;
    /// <summary>
    /// Quad count for the full sweep, forced to at least 1.
    /// </summary>
    public int _segments = 50;
    /// <summary>
    /// Sweep angle in degrees at level 100, kept within 0.1..360 by CheckForUpdate.
    /// </summary>
    public float _maxDegrees = 360f;
    public float _level = 100f;
    public bool _keepUVs = true;
    /// <summary>
    /// When false, the segment count scales with level, rounded up.
    /// </summary>
    public bool _keepSegments = true;
    /// <summary>
    /// The _old fields hold the values used by the last build, and a rebuild happens only when a
    /// public field differs from its copy.
    /// </summary>
    private float _oldInnerRadius = 10f;
    private float _oldWidth = 3f;
    private int _oldSegments = 50;
    private float _oldMaxDegrees = 360f;
    private float _oldLevel = 100f;
    private bool _oldKeepUVs = true;
    private bool _oldKeepSegments = true;

    public bool updateEveryFrame = true;
    public Color color0= Color.green;
    public Color color1 = Color.red;
    public float _textureTiles = 1f;
    private float _oldTextureTiles = 1f;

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

    public float InnerRadius
    {
        get
        {
            return _innerRadius;
        }
        set
        {
            _innerRadius = value;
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

    public int Segments
    {
        get
        {
            return _segments;
        }
        set
        {
            _segments = value;
            CheckForUpdate();
        }
    }

    public float MaxDegrees
    {
        get
        {
            return _maxDegrees;
        }
        set
        {
            _maxDegrees = value;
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

    public bool KeepSegments
    {
        get
        {
            return _keepSegments;
        }
        set
        {
            _keepSegments = value;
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
    /// Clamps run only after a change is seen, and the clamped values are the ones cached: Segments
    /// = 0 builds one segment and caches 1, and MaxDegrees = 720 becomes 360. Awake skips these
    /// clamps.
    /// </summary>
    private void CheckForUpdate()
    {
        if (((((_oldInnerRadius != this._innerRadius || _oldWidth != this._width) || ((this._oldSegments != this._segments || this._oldMaxDegrees != this._maxDegrees) || (this._oldLevel != this._level || _oldKeepUVs != _keepUVs))) || _oldKeepSegments != _keepSegments) || (_oldMaterial != _material || _oldChangeColor != _changeColor || _oldColor0 != color0 || _oldColor1 != color1)) || _oldTextureTiles != _textureTiles)
        {
            if (this._level < 0f)
            {
                this._level = 0f;
            }
            else if (this._level > 100f)
            {
                this._level = 100f;
            }
            if (this._segments < 1)
            {
                this._segments = 1;
            }
            if (this._maxDegrees > 360f)
            {
                this._maxDegrees = 360f;
            }
            else if (this._maxDegrees < 0.1f)
            {
                this._maxDegrees = 0.1f;
            }
            this._oldInnerRadius = this._innerRadius;
            this._oldWidth = this._width;
            this._oldSegments = this._segments;
            this._oldMaxDegrees = this._maxDegrees;
            this._oldLevel = this._level;
            this._oldKeepUVs = this._keepUVs;
            this._oldKeepSegments = this._keepSegments;
            this._oldMaterial = this._material;
            this._oldChangeColor = _changeColor;
            _oldColor0 = color0;
            _oldColor1 = color1;
            _oldTextureTiles = _textureTiles;
            this.CreateMesh();
        }
    }

    /// <summary>
    /// Seeding every cache before the first build means the first Update poll finds no difference
    /// and skips a second rebuild.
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

        _oldInnerRadius = _innerRadius;
        _oldWidth = _width;
        _oldSegments = _segments;
        _oldMaxDegrees = _maxDegrees;
        _oldLevel = _level;
        _oldKeepUVs = _keepUVs;
        _oldMaterial = _material;
        _oldChangeColor = _changeColor;
        _oldColor0 = color0;
        _oldColor1 = color1;
        _oldTextureTiles = _textureTiles;
        CreateMesh();
    }
   

    /// <summary>
    /// In the editor it always polls, so inspector edits show up. In play mode with
    /// updateEveryFrame off, only property setters rebuild.
    /// </summary>
    private void Update()
    {
        if (updateEveryFrame||!Application.isPlaying)
        {
            CheckForUpdate();
        }
    }



    private void CreateMesh()
    {

        int finsegments = _segments;

        // With 50 segments at level 33 this is ceil(16.5) = 17. At level 0 it is 0, which the
        // check below raises to 1.
        if (!_keepSegments)
        {
            finsegments = (int)Mathf.Ceil(_segments / 100f * _level);
        }

        if (finsegments <= 0)
        {
            finsegments = 1;
        }


        //create the vertices

        Vector3[] vertices;
        //count the vertices, The +2 is because we need to close the mesh and triangle strips always need two extra vertices.
        //http://en.wikipedia.org/wiki/Triangle_strip
        vertices = new Vector3[finsegments * 2 + 2];

        //Vertices need to be clockwise wound.

        //centre = position of the game object
        //radius = distance from centre
        for (int vert = 0; vert < vertices.Length - 1; vert += 2)
        {

            //Get the angle for this vertex pair
            Quaternion rot = Quaternion.Euler(new Vector3(0, 0, (_maxDegrees / 100 * _level) / finsegments * (vert / 2f)));


            //Creates a position which has an angle of the midle of the circle and is _innnerRadius points away from the center of the circle
            Vector3 pos = new Vector3(0, _innerRadius, 0);
            // Pair k sits at angle k * (_maxDegrees * _level / 100) / finsegments about z, so 360
            // degrees at level 50 with 4 segments gives 0, 45, 90, 135 and 180. At level 0 every
            // pair lands on the same angle, so the mesh has no area.
            pos = rot * pos;

            //Creates a position which has an angle of the midle of the circle and is _innnerRadius + _width points away from the center of the circle
            Vector3 posWidth = new Vector3(0, _innerRadius + _width, 0);
            posWidth = rot * posWidth;


            // Even slots hold the inner point and odd slots the outer one, which the triangle and
            // UV loops rely on.
            vertices[vert] = pos;
            vertices[vert + 1] = posWidth;
           
        }

        //create the triangles
        int[] tris = new int[finsegments * 6];
        // newCount advances one vertex pair per segment, so segment k uses vertices 2k to 2k+3.
        int newCount = 0;


        for (int i = 0; i < tris.Length; i += 6)
        {

            //These go into calculating the actual triangles.
            tris[0+ i] = 0+newCount;
            tris[1+ i] = 1+newCount;
            tris[2+ i] = 3+newCount;

            // The second triangle of segment k is (2k, 2k+3, 2k+2), and with the first it covers
            // the quad between pairs k and k+1.
            tris[3+ i] = 0+ newCount;
            tris[4+ i] = 3+ newCount;
            tris[5+ i] = 2+ newCount;
            
            newCount += 2;

        }

        //Normals (face direction)
        Vector3[] normals = new Vector3[vertices.Length];
        // Every normal is +z, though RecalculateNormals further down replaces them.
        for (int i = 0; i < normals.Length; i++)
        {
            normals[i] = new Vector3(0, 0, 1);
        }

        //Generate uv mapping
        Vector2[] uvs = new Vector2[vertices.Length];
        // UVs span the full texture when kept; otherwise they shrink to level/100 of it.
        float uv_level = 1;
        if (!_keepUVs)
        {
            uv_level = 0.01f * _level;
        }

        //Lets map some UVs
        //UV x axis = angle
        //UV y axis = height, but since we will use a single coluim other textures will be twisted.
        //imagine taking that picture and rolling it into a tube.
        newCount = 0;
        // Pair k gets u = uv_level * k / finsegments * _textureTiles, with v 0 inside and 1
        // outside. 4 segments, 1 tile and level 50 without kept UVs gives u = 0, 0.125, 0.25,
        // 0.375, 0.5.
        for (int i = 0; i < uvs.Length; i += 2)
        {

            //Calculate the angle
            float ang = (uv_level * ((1f / finsegments) * newCount))*_textureTiles;

            uvs[i] = new Vector2(ang, 0); //The x correlates to the angle fro 0 - 1
            uvs[i + 1] = new Vector2(ang, 1);//The x correlates to the angle fro 0 - 1

            newCount++;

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
    // shared slots are used, so the tint writes into the _material asset itself.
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
}
