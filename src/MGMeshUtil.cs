/*
 * Recolours, retextures and reshapes Unity meshes through their MeshFilter. Colour setters read
 * the mesh's per-vertex colours, rewrite them and assign the array back; when the mesh has no
 * colours they start from a new array with one entry per vertex. Overloads that take a GameObject
 * or MGBaseObject look up the MeshFilter and forward to the MeshFilter version. Once enableCleanup
 * has been called, setMeshColor records each filter and its mesh in two parallel lists, so
 * cleanupUnusedMeshes or cleanupAll can destroy those meshes later. The sliced and stretched
 * builders turn a four-vertex quad into a 4×4 or 4×2 vertex grid, reusing any existing arrays that
 * already have the grid's size.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGMeshUtil
{
    /// <summary>
    /// Off until enableCleanup is called; while it is off, setMeshColor registers nothing for
    /// cleanup.
    /// </summary>
    static bool _useCleanupRoutine = false;
    public static void enableCleanup()
    {
        _useCleanupRoutine = true;
    }
    /// <summary>
    /// Parallel to _dynamicMeshList: index i holds a filter and the mesh read from it when it was
    /// registered, so every removal must happen at the same index in both lists.
    /// </summary>
    static List<MeshFilter> _dynamicMeshFilterList = new List<MeshFilter>();
    static List<Mesh> _dynamicMeshList = new List<Mesh>();
    public static void cleanupUnusedMeshes(GameObject caller)
    {
        for (int i = 0; i < _dynamicMeshFilterList.Count; ++i)
        {
            // Unity's overloaded == reports a destroyed filter as null, so this catches filters
            // whose objects were destroyed while their mesh instance still exists.
            if (_dynamicMeshFilterList[i] == null || _dynamicMeshFilterList[i].gameObject == null)
            {
                Mesh.DestroyImmediate(_dynamicMeshList[i]);
                _dynamicMeshList.RemoveAt(i);
                _dynamicMeshFilterList.RemoveAt(i);
                // Step back so the element that shifted into index i is checked too.
                --i;
            }
        }
    }

    public static void cleanupAll(GameObject caller)
    {
        // Meshes are destroyed even when their filters are still alive, so any object still
        // showing one loses its mesh.
        foreach (Mesh m in _dynamicMeshList)
        {
            if (m != null)
            {
                Mesh.DestroyImmediate(m);
            }
        }
        _dynamicMeshFilterList.Clear();
        _dynamicMeshList.Clear();
    }


	/// <summary>
	/// Colours the root's own MeshFilter first, then every filter that GetComponentsInChildren
	/// returns.
	/// </summary>
	public static void setRecursiveMeshColorOnAllObjectsIn(GameObject inObj, Color c, bool maskAlpha = false)
	{
		MeshFilter mf = inObj.GetComponent<MeshFilter>();
		if (mf != null)
		{
			MGMeshUtil.setMeshColor(mf, c, maskAlpha);
		}
		MeshFilter[] mfs = inObj.GetComponentsInChildren<MeshFilter>();
		for (int i = 0; i < mfs.Length; ++i)
		{
			MGMeshUtil.setMeshColor(mfs[i], c, maskAlpha);
		}
	}

    public static void setMeshColor(GameObject inObj, Color c, bool maskAlpha = false, bool onlyAlpha = false)
    {
        MeshFilter mf = inObj.GetComponent<MeshFilter>();
        if (mf != null)
        {
            MGMeshUtil.setMeshColor(mf, c, maskAlpha, onlyAlpha);
        }
    }

    /// <summary>
    /// c is indexed per vertex, so it needs at least as many entries as the mesh has vertices. Only
    /// alpha is scaled: alpha 0.8 with alphaMultiply 0.5 gives 0.4. Filters coloured here are not
    /// registered for cleanup.
    /// </summary>
    public static void setMeshColorFromColorArray(MeshFilter mf, Color[] c, float alphaMultiply = 1)
    {
        Color[] meshColor = mf.mesh.colors;
        if (meshColor.Length == 0) meshColor = new Color[mf.mesh.vertices.Length];

        for (int i = 0; i < meshColor.Length; ++i)
        {
            meshColor[i] = c[i];
            meshColor[i].a *= alphaMultiply;
        }

        mf.mesh.colors = meshColor;

    }

    public static void setMeshColor(MGBaseObject obj, Color c, bool maskAlpha = false, bool onlyAlpha = false)
    {
        // The flag is set before the MeshFilter lookup, so it is set even when the object has no
        // filter.
        obj.clearMeshOnDestruct = true;
        MeshFilter mf = obj.GetComponent<MeshFilter>();
        if (mf != null)
        {
            MGMeshUtil.setMeshColor(mf, c, maskAlpha, onlyAlpha);
        }
    }

	/// <summary>
	/// maskAlpha takes precedence over onlyAlpha when both are true.
	/// </summary>
	public static void setMeshColor(MeshFilter mf, Color c, bool maskAlpha = false, bool onlyAlpha = false)
	{
		Color[] meshColor = mf.mesh.colors;
		// A mesh without colours gets a zeroed array. On such a mesh, maskAlpha yields alpha 0 and
		// onlyAlpha yields black RGB.
		if (meshColor.Length == 0) meshColor = new Color[mf.mesh.vertices.Length];

        if (maskAlpha)
        {
            for (int i = 0; i < meshColor.Length; ++i)
            {
                // Keeps each vertex's alpha: existing (1, 0, 0, 0.5) with c = (0, 1, 0, 1) becomes
                // (0, 1, 0, 0.5).
                meshColor[i] = new Color(c.r, c.g, c.b, meshColor[i].a);
            }
        } else if (onlyAlpha)
        {
            for (int i = 0; i < meshColor.Length; ++i)
            {
                meshColor[i] = new Color(meshColor[i].r, meshColor[i].g, meshColor[i].b, c.a);
            }
        }
        else
        {
            for (int i = 0; i < meshColor.Length; ++i)
            {
                meshColor[i] = c;
            }
        }
		mf.mesh.colors = meshColor;

        // Contains keeps registration to once per filter. Here mf.mesh is the per-filter instance
        // Unity creates on first access, and that instance is what cleanup destroys.
        if (_useCleanupRoutine && !_dynamicMeshFilterList.Contains(mf))
        {
            _dynamicMeshFilterList.Add(mf);
            _dynamicMeshList.Add(mf.mesh);
        }
	}

    public static void multiplyMeshColorOnGameObject(GameObject inObj, Color c)
    {
        MeshFilter mf = inObj.GetComponent<MeshFilter>();
        if (mf != null)
        {
            MGMeshUtil.multiplyMeshColor(mf, c);
        }

    }
    public static void multiplyMeshColor(MGBaseObject obj, Color c)
    {
        MeshFilter mf = obj.GetComponent<MeshFilter>();
        if (mf != null)
        {
            MGMeshUtil.multiplyMeshColor(mf, c);
        }

    }

    public static void multiplyMeshColor(MeshFilter mf, Color c)
    {
        Color[] meshColor = mf.mesh.colors;
        // Multiplying a freshly allocated zero array leaves every vertex at (0, 0, 0, 0).
        if (meshColor.Length == 0) meshColor = new Color[mf.mesh.vertices.Length];


        for (int i = 0; i < meshColor.Length; ++i)
        {
            // Component-wise: (1, 0.5, 1, 1) times (0.5, 0.5, 0.5, 1) gives (0.5, 0.25, 0.5, 1).
            meshColor[i] *= c;
        }

        mf.mesh.colors = meshColor;
    }
    
    /// <summary>
    /// Treats uvs[0] as top-left and uvs[3] as bottom-right. It moves the rectangle's centre by
    /// shift, in units of the rectangle's own size, then resizes it around the new centre by scale.
    /// </summary>
    public static void shiftThenScaleUVs(GameObject inObj, Vector2 shift, Vector2 scale)
    {
        MeshFilter mf = inObj.GetComponent<MeshFilter>();
        if (mf != null)
        {
            Vector2[] uvs = mf.mesh.uv;
            if (uvs.Length != 4) { Debug.LogError(inObj.name + " is not a quad"); return; }

            // Full UV extent, with y measured top minus bottom; shift uses it before it is halved
            // for scaling. Example: uvs[0] = (0, 1) and uvs[3] = (0.5, 0.5) give e = (0.5, 0.5)
            // and cen = (0.25, 0.75). Shift (1, 0) moves cen.x to 0.75, and scale (1, 1) gives a
            // half-extent of 0.25, so the quad maps from (0.5, 1) to (1, 0.5).
            Vector2 e = new Vector2(uvs[3].x - uvs[0].x, uvs[0].y - uvs[3].y);
            Vector2 cen = new Vector2((uvs[0].x + uvs[3].x) * 0.5f, (uvs[0].y + uvs[3].y) * 0.5f);
            cen.x += shift.x * e.x;
            cen.y += shift.y * e.y;

            e.x *= scale.x * 0.5f;
            e.y *= scale.y * 0.5f;

            //Top Left
            uvs[0].x = cen.x - e.x;
            uvs[0].y = cen.y + e.y;
            //Top Right
            uvs[1].x = cen.x + e.x;
            uvs[1].y = cen.y + e.y;
            //Bottom Left
            uvs[2].x = cen.x - e.x;
            uvs[2].y = cen.y - e.y;
            //Bottom Right
            uvs[3].x = cen.x + e.x;
            uvs[3].y = cen.y - e.y;

            mf.mesh.uv = uvs;

        }
    }
	#region Create Sliced Object
	public static void CreateSlicedMeshOnBaseObject(MGBaseObject inObj, float width, float height)
	{
		MeshFilter mf = inObj.GetComponent<MeshFilter>();
		// Nothing changes, not even w and h, unless there is both a MeshFilter and sprite data.
		if (mf != null && inObj.sprite.spriteData != null)
		{
			CreateSlicedMesh(mf, inObj.sprite.spriteData, width, height);
			inObj.w = width;
			inObj.h = height;
		} 
	}

    /// <summary>
    /// Rebuilds the mesh as a nine-slice grid of 16 vertices in four rows of four, indexed y * 4 +
    /// x from the top-left, centred on the origin and sized width by height.
    /// </summary>
    public static void CreateSlicedMesh(MeshFilter mf, MGSpriteBlueprint sprite, float width, float height)
    {
        Mesh m = mf.mesh;
        // The UVs and first colour are read before any arrays are replaced; uvs[0] and uvs[3] are
        // later taken as the quad's top-left and bottom-right.
        Vector2[] uvs = m.uv;
        Color c = m.colors.Length > 0 ? m.colors[0] : Color.white;

        Vector3[] vertices;
        if (m.vertexCount == 16)
        {
            vertices = m.vertices;
        }
        else
        {
            vertices = new Vector3[16];
        }

        int[] triangles;
        Vector2[] uv;
        Color[] colors;

        float halfWidth = width * 0.5f;
        // Corner cells are a third of the mesh's current overall width (last vertex minus first),
        // capped so that three of them fit the target. Example: a 90-wide quad resized to 300
        // gives 30, so the columns sit at -150, -120, 120 and 150. Resized to 60 it gives 20, an
        // even split at -30, -10, 10 and 30.
        float cellWidth = m.vertices[m.vertexCount - 1].x - m.vertices[0].x;
        if (cellWidth > halfWidth * 2) cellWidth = halfWidth * 2;

        cellWidth /= 3;

        float halfHeight = height * 0.5f;
        float cellHeight = m.vertices[0].y - m.vertices[m.vertexCount - 1].y;
        if (cellHeight > halfHeight * 2) cellHeight = halfHeight * 2;

        cellHeight /= 3;

        Vector3 v = Vector3.zero;
        for (int y = 0; y < 4; ++y)
        {
            for (int x = 0; x < 4; ++x)
            {
                if (x <= 1)
                {
                    // Columns 0 and 1 sit on the left edge and one cell in from it. Columns 2 and
                    // 3 mirror them from the right edge, since (x + 1) % 2 is 1 for x = 2 and 0
                    // for x = 3.
                    v.x = -halfWidth + (x % 2) * cellWidth;
                }
                else
                {
                    v.x = halfWidth - ((x + 1) % 2) * cellWidth;
                }

                if (y <= 1)
                {
                    // Rows run top to bottom: halfHeight, halfHeight - cellHeight, -halfHeight +
                    // cellHeight, -halfHeight.
                    v.y = halfHeight - (y % 2) * cellHeight;
                }
                else
                {
                    v.y = -halfHeight + ((y + 1) % 2) * cellHeight;
                }
                vertices[y * 4 + x] = v;
            }
        }

        // 54 indices make nine quads of two triangles each; an existing grid keeps its index
        // buffer.
        if (m.triangles.Length == 54)
        {
            triangles = m.triangles;
        }
        else
        {
            triangles = new int[9 * 6];
            for (int y = 0; y < 3; ++y)
            {
                for (int x = 0; x < 3; ++x)
                {
                    // Each cell uses top-left, top-right, bottom-left, then top-right,
                    // bottom-right, bottom-left. For cell (1, 1) that is 5, 6, 9, 6, 10, 9 at
                    // indices 24 to 29.
                    triangles[(y * 18) + (x * 6)] = x + (y * 4);
                    triangles[(y * 18) + (x * 6) + 1] = x + (y * 4) + 1;
                    triangles[(y * 18) + (x * 6) + 2] = x + ((y + 1) * 4);
                    triangles[(y * 18) + (x * 6) + 3] = x + (y * 4) + 1;
                    triangles[(y * 18) + (x * 6) + 4] = x + ((y + 1) * 4) + 1;
                    triangles[(y * 18) + (x * 6) + 5] = x + ((y + 1) * 4);
                }
            }
        }

        // A mesh that already has 16 UVs keeps them, so resizing an existing grid does not
        // re-slice the texture.
        if (m.uv.Length == 16)
        {
            uv = m.uv;
        }
        else
        {
            uv = new Vector2[16];
            Vector2 uvv = Vector2.zero;
            for (int y = 0; y < 4; ++y)
            {
                for (int x = 0; x < 4; ++x)
                {
                    if (x <= 1)
                    {
                        // The quad's UV rectangle is split into even thirds, whatever the vertex
                        // cell sizes are. uvs[0] = (0, 1) and uvs[3] = (0.3, 0.7) give columns 0,
                        // 0.1, 0.2, 0.3 and rows 1, 0.9, 0.8, 0.7.
                        uvv.x = uvs[0].x + ((x % 2) * (uvs[3].x - uvs[0].x) / 3);
                    }
                    else
                    {
                        uvv.x = uvs[3].x - (((x + 1) % 2) * (uvs[3].x - uvs[0].x) / 3);
                    }

                    if (y <= 1)
                    {
                        uvv.y = uvs[0].y - ((y % 2) * (uvs[0].y - uvs[3].y) / 3);
                    }
                    else
                    {
                        uvv.y = uvs[3].y + (((y + 1) % 2) * (uvs[0].y - uvs[3].y) / 3);
                    }
                    uv[y * 4 + x] = uvv;
                }
            }

        }

        if (m.colors.Length == 16)
        {
            colors = m.colors;
        }
        else
        {
            colors = new Color[16];
            for (int i = 0; i < 16; ++i)
            {
                colors[i] = c;
            }
        }

        // Vertices are assigned before triangles so that indices up to 15 are valid when the mesh
        // grows from four vertices.
        m.vertices = vertices;
        m.triangles = triangles;
        m.uv = uv;
        m.colors = colors;

        // Bounds are recalculated so the renderer's bounds match the new extent.
        m.RecalculateNormals();
        m.RecalculateBounds();
    }
	#endregion

	#region Create Stretch Object
	public static void CreateStretchedMeshOnBaseObject(MGBaseObject inObj, float width, float height)
	{
		MeshFilter mf = inObj.GetComponent<MeshFilter>();
		if (mf != null && inObj.sprite.spriteData != null)
		{
			CreateStretchedMesh(mf, inObj.sprite.spriteData, width, height);
			inObj.w = width;
			inObj.h = height;
		} 
	}

    /// <summary>
    /// Builds a strip of three columns and one row from 8 vertices (top row 0 to 3, bottom row 4 to
    /// 7), so the end cells keep their width and only the middle stretches horizontally.
    /// </summary>
    public static void CreateStretchedMesh(MeshFilter mf, MGSpriteBlueprint sprite, float width, float height)
    {
        Mesh m = mf.mesh;
        Vector2[] uvs = m.uv;
        Color c = m.colors.Length > 0 ? m.colors[0] : Color.white;

        Vector3[] vertices;
        if (m.vertexCount == 8)
        {
            vertices = m.vertices;
        }
        else
        {
            vertices = new Vector3[8];
        }

        int[] triangles;
        Vector2[] uv;
        Color[] colors;


        float halfWidth = width * 0.5f;
        float cellWidth = m.vertices[m.vertexCount - 1].x - m.vertices[0].x;
        if (cellWidth > halfWidth * 2) cellWidth = halfWidth * 2;

        cellWidth /= 3;

        float halfHeight = height * 0.5f;
        // Unlike the sliced grid, the height is not divided by three. The bottom row sits
        // cellHeight below the top and reaches -halfHeight only when the mesh was at least as tall
        // as the target.
        float cellHeight = m.vertices[0].y - m.vertices[m.vertexCount - 1].y;
        if (cellHeight > halfHeight * 2) cellHeight = halfHeight * 2;


        Vector3 v = Vector3.zero;
        for (int y = 0; y < 2; ++y)
        {
            for (int x = 0; x < 4; ++x)
            {
                if (x <= 1)
                {
                    v.x = -halfWidth + (x % 2) * cellWidth;
                }
                else
                {
                    v.x = halfWidth - ((x + 1) % 2) * cellWidth;
                }

                if (y <= 1)
                {
                    v.y = halfHeight - (y % 2) * cellHeight;
                }
                else
                {
                    v.y = -halfHeight + ((y + 1) % 2) * cellHeight;
                }
                vertices[y * 4 + x] = v;
            }
        }

        if (m.triangles.Length == 18)
        {
            triangles = m.triangles;
        }
        else
        {
            triangles = new int[3 * 6];

            for (int x = 0; x < 3; ++x)
            {
                // Quad x uses x, x + 1, x + 4 and then x + 1, x + 5, x + 4; for x = 2 that is 2,
                // 3, 6, 3, 7, 6.
                triangles[x * 6] = x;
                triangles[(x * 6) + 1] = x + 1;
                triangles[(x * 6) + 2] = x + 3 + 1;
                triangles[(x * 6) + 3] = x + 1;
                triangles[(x * 6) + 4] = x + 3 + 1 + 1;
                triangles[(x * 6) + 5] = x + 3 + 1;
            }


        }

        if (m.uv.Length == 8)
        {
            uv = m.uv;
        }
        else
        {
            uv = new Vector2[8];
            Vector2 uvv = Vector2.zero;
            for (int y = 0; y < 2; ++y)
            {
                for (int x = 0; x < 4; ++x)
                {
                    if (x <= 1)
                    {
                        uvv.x = uvs[0].x + ((x % 2) * (uvs[3].x - uvs[0].x) / 3);
                    }
                    else
                    {
                        uvv.x = uvs[3].x - (((x + 1) % 2) * (uvs[3].x - uvs[0].x) / 3);
                    }

                    if (y <= 1)
                    {
                        // Vertically the full UV span is used: row 0 takes uvs[0].y and row 1
                        // takes uvs[3].y.
                        uvv.y = uvs[0].y - ((y % 2) * (uvs[0].y - uvs[3].y));
                    }
                    else
                    {
                        uvv.y = uvs[3].y + (((y + 1) % 2) * (uvs[0].y - uvs[3].y));
                    }
                    uv[y * 4 + x] = uvv;
                }
            }

        }

        if (m.colors.Length == 8)
        {
            colors = m.colors;
        }
        else
        {
            colors = new Color[8];
            for (int i = 0; i < 8; ++i)
            {
                colors[i] = c;
            }
        }

        // Same order as the sliced mesh: vertices first, so indices up to 7 are valid.
        m.vertices = vertices;
        m.triangles = triangles;
        m.uv = uv;
        m.colors = colors;

        m.RecalculateNormals();
        m.RecalculateBounds();
    }
	#endregion
}
