/*
 * Lays out a textured nine-slice quad in front of a camera from a rect in normalized screen units.
 * Set converts the rect to pixels, and RecalculatePosition maps the pixel corners through the
 * parent form's camera into world space. It then moves the object to their centre and rewrites the
 * vertices and UVs of a 16-vertex mesh that CreateMesh builds once. border holds slice widths in
 * pixels. Refresh repeats the layout from the stored normalizedRect, so parent must be set before
 * it runs.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class GUI3DObject : MonoBehaviour
{
    [HideInInspector]
    public GUI3DForm parent;

    Mesh mesh;
    MeshRenderer mr;

    protected MeshRenderer meshRenderer
    {
        get
        {
            if (mr == null)
                mr = GetComponent<MeshRenderer>();
            return mr;
        }
    }

    public bool inverseY = false;

    [HideInInspector]
    public Rect normalizedRect = new Rect();
    public float scaleFactor = 1.0f;
    Rect _rect = new Rect();

    public Rect Rect
    {
        get { return _rect; }
    }

    [HideInInspector]
    public RectOffset border = new RectOffset();

    public Color Color
    {
        get
        {
            return meshRenderer.material.GetColor("_MainColor");
        }
        set
        {
            meshRenderer.material.SetColor("_MainColor", value);
        }
    }

    public Texture Texture
    {
        get
        {
            return meshRenderer.material.GetTexture("_MainTexture");
        }
        set
        {
            meshRenderer.material.SetTexture("_MainTexture", value);
        }
    }

    public virtual bool Enabled
    {
        get { return meshRenderer.enabled; }
        set { meshRenderer.enabled = value; }
    }

    /// <summary>
    /// The mesh and the material copy are created at runtime and must be destroyed by hand or they
    /// leak.
    /// </summary>
    void OnDestroy()
    {
        GetComponent<MeshFilter>().sharedMesh = null;
        Destroy(mesh);
        Destroy(meshRenderer.material);
    }

    public void Refresh()
    {
        Set(normalizedRect);
    }

    public void Set(Rect normalizedRect)
    {
        Set(normalizedRect, Screen.width, Screen.height);
    }

    public void Set(Rect normalizedRect, float screenWidth, float screenHeight)
    {
        // Without a _MainTexture on the shared material no layout happens and only the normalized
        // rect is stored. A mesh already on the filter is reused rather than rebuilt.
        if (renderer.sharedMaterial.GetTexture("_MainTexture") != null)
        {
            if (mesh == null)
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter.sharedMesh == null)
                {
                    CreateMesh();
                    filter.sharedMesh = mesh;
                }
                mesh = filter.sharedMesh;
            }

            _rect = new Rect(normalizedRect);
            SFTools.ScaleAndRoundToPixels(ref _rect, scaleFactor, screenWidth);
            if (inverseY)
                _rect.y = screenHeight - _rect.y;
            RecalculatePosition(_rect, screenWidth, screenHeight);
        }

        this.normalizedRect = normalizedRect;
    }

    protected virtual void RecalculatePosition(Rect rect, float screenWidth, float screenHeight)
    {
        Camera theCamera = parent.parentCamera;

        if (theCamera == null)
            theCamera = Camera.main;
        // The camera is switched on for the projections and put back to its earlier state at the
        // end.
        bool cameraEnabled = theCamera.enabled;
        theCamera.enabled = true;

        // Pixel rects have a top-left origin, so y is flipped for ScreenToWorldPoint. The 0.5
        // offset targets pixel centres, and z 1 places the quad one unit in front of the camera.
        Vector3 upleft = new Vector3(rect.x + 0.5f, screenHeight - rect.y - 0.5f, 1f);
        Vector3 botright = new Vector3(rect.xMax + 0.5f, screenHeight - rect.yMax - 0.5f, 1f);

        Vector3 upleftworld = theCamera.ScreenToWorldPoint(upleft);
        Vector3 botrightworld = theCamera.ScreenToWorldPoint(botright);

        Vector3 averageWorldPosition = ((botrightworld + upleftworld) * 0.5f);
        transform.position = averageWorldPosition;

        // Corners become offsets from the centre and are written as local vertices, which matches
        // world space only while the object has no rotation or scale.
        upleftworld -= averageWorldPosition;
        botrightworld -= averageWorldPosition;

        Vector3[] vertices = mesh.vertices;
        Vector2[] uvs = mesh.uv;

        float w = Mathf.Abs(botrightworld.x - upleftworld.x);
        float h = Mathf.Abs(botrightworld.y - upleftworld.y);
        float x = Mathf.Min(upleftworld.x, botrightworld.x);
        float y = Mathf.Max(upleftworld.y, botrightworld.y);

        // Pixel borders become world lengths by their share of the rect, e.g. a 200 px wide rect
        // spanning 2 units turns border.left 60 into 0.6. The rect must have nonzero width and
        // height.
        float topBorder = ((float)border.top / rect.height) * h;
        float bottomBorder = ((float)border.bottom / rect.height) * h;
        float leftBorder = ((float)border.left / rect.width) * w;
        float rightBorder = ((float)border.right / rect.width) * w;

        // Vertices form a 4 × 4 grid indexed row * 4 + column, with rows top to bottom and columns
        // left to right. The inner lines are set in by the borders.
        vertices[0] = new Vector3(x, y, 0);
        vertices[4] = new Vector3(x, y - topBorder, 0);
        vertices[8] = new Vector3(x, y - h + bottomBorder, 0);
        vertices[12] = new Vector3(x, y - h, 0);

        vertices[1] = new Vector3(x + leftBorder, y, 0);
        vertices[5] = new Vector3(x + leftBorder, y - topBorder, 0);
        vertices[9] = new Vector3(x + leftBorder, y - h + bottomBorder, 0);
        vertices[13] = new Vector3(x + leftBorder, y - h, 0);

        vertices[2] = new Vector3(x + w - rightBorder, y, 0);
        vertices[6] = new Vector3(x + w - rightBorder, y - topBorder, 0);
        vertices[10] = new Vector3(x + w - rightBorder, y - h + bottomBorder, 0);
        vertices[14] = new Vector3(x + w - rightBorder, y - h, 0);

        vertices[3] = new Vector3(x + w, y, 0);
        vertices[7] = new Vector3(x + w, y - topBorder, 0);
        vertices[11] = new Vector3(x + w, y - h + bottomBorder, 0);
        vertices[15] = new Vector3(x + w, y - h, 0);

        Texture tex = renderer.sharedMaterial.GetTexture("_MainTexture");
        
        // The same border values are read as texture pixels here, so each texture border is drawn
        // on the matching screen border. The four corner UVs keep their 0 or 1 values from
        // CreateMesh.
        float uvLeft = (float)border.left / tex.width;
        float uvRight = ((float)tex.width - border.right) / tex.width;
        float uvTop = ((float)tex.height - border.top) / tex.height;
        float uvBottom = (float)border.bottom / tex.height;

        uvs[1] = new Vector2(uvLeft, 1);
        uvs[2] = new Vector2(uvRight, 1);
        uvs[4] = new Vector2(0, uvTop);
        uvs[5] = new Vector2(uvLeft, uvTop);
        uvs[6] = new Vector2(uvRight, uvTop);
        uvs[7] = new Vector2(1f, uvTop);
        uvs[8] = new Vector2(0, uvBottom);
        uvs[9] = new Vector2(uvLeft, uvBottom);
        uvs[10] = new Vector2(uvRight, uvBottom);
        uvs[11] = new Vector2(1f, uvBottom);
        uvs[13] = new Vector2(uvLeft, 0);
        uvs[14] = new Vector2(uvRight, 0);
        
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.RecalculateBounds();

        if (!cameraEnabled)
            theCamera.enabled = false;
    }

    void CreateMesh()
    {
        Vector3[] vertices = new Vector3[16];
        Vector3[] normals = new Vector3[16];
        Vector2[] uv = new Vector2[16];

        int[] triangles = new int[9 * 6];

        for (int i = 0; i < 16; i++)         
		{
            vertices[i] = Vector3.zero;
            normals[i] = new Vector3(0, 0, 1f);

            // The starting UVs give u 0 to the two left columns and 1 to the two right ones, and v
            // 1 to the top two rows and 0 to the bottom two.
            uv[i] = new Vector2(i % 4 < 2 ? 0.0f : 1.0f, i < 8 ? 1.0f : 0.0f);
		}

        // A cell starts at each vertex except those in the right column and the bottom row, giving
        // 9 quads. Each quad is two triangles, (i, i+1, i+4) and (i+4, i+1, i+5).
        for (int i = 0, j = 0; i < 11; i++)
		{

            if ((i + 1) % 4 == 0)
            {
                continue;
            }
            triangles[j] = i;
            triangles[j + 1] = i + 1;
            triangles[j + 2] = i + 4;

            triangles[j + 3] = i + 4;
            triangles[j + 4] = i + 1;
            triangles[j + 5] = i + 5;

            j += 6;

		}

        mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.uv = uv;
        mesh.triangles = triangles;
        // Marked dynamic because RecalculatePosition rewrites the vertices and UVs on every
        // layout.
        mesh.MarkDynamic();
        GetComponent<MeshFilter>().sharedMesh = mesh;
    }

    public static Rect ConvertPixelToNormalizedRect(Rect pixelRect)
    {
        // The scale is 1 / Screen.width, e.g. 96 px on a 1920 px wide screen becomes 0.05.
        float normalizedPixel = 1f / Screen.width;
        Rect ret = new Rect(pixelRect);
        SFTools.ScaleRect(ref ret, normalizedPixel);
        return ret;
    }

    public static Rect ConvertNormalizedToPixel(Rect normalizedRect, float scaleFactor)
    {
        Rect ret = new Rect(normalizedRect);
        SFTools.ScaleAndRoundToPixels(ref ret, scaleFactor);
        return ret;
    }
}
