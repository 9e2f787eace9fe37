/*
 * Builds a vertex-colored mesh from a list of MGDynamicTriangle objects, rebuilding vertices,
 * colors and indices on every Update. initMesh must run first to bind the MeshFilter and size the
 * buffers; addQuad and addTriangle then append triangles to the current list. In the
 * double-buffered mode each Update lowers every triangle's lifespan and scales its colors down
 * with it. Survivors are copied into the alternate list before the two lists swap. The
 * single-buffered mode redraws every triangle with no fading. Each triangle's corners are offset
 * by its own position field, so moving a triangle needs no change to its corner data.
 */
using UnityEngine;

public class MGColorMesh : MonoBehaviour {
	public enum ENUM_ObjectMode {
		triangles_doubleBufferedWithLifespanAndFade,
		triangles_singleBufferedWithMovement,
		triangles_static,

		quads_doubleBufferedWithLifespanAndFade,
		quads_singleBufferedWithMovement,
		quads_static
	}

	/// <summary>
	/// Chooses which branch of Update runs; only the two triangle modes have a case there.
	/// </summary>
	public ENUM_ObjectMode objectMode;
	private MeshFilter _mf;
	private Mesh _m;
	private MGDynamicTriangle [] _triangles_listA;
	private MGDynamicTriangle [] _triangles_listB;
	private MGDynamicTriangle [] _triangles_listCurrent;
	private MGDynamicTriangle [] _triangles_listAlternate;
	private Vector3[] _vertices;
	private Color [] _vcolors;
	private int _tNum = 0;
	/// <summary>
	/// Capacity in triangles, 100 unless initMesh gets an override; the vertex and color buffers
	/// hold three entries per triangle.
	/// </summary>
	private int _maxTriangles = 100;


	//=============
	// Public
	//=============
	public void initMesh(MeshFilter inMeshFilter, int triangleCountOverride = -1) {
		if (triangleCountOverride != -1) _maxTriangles = triangleCountOverride;

		_mf = inMeshFilter;
		// Reading MeshFilter.mesh gives this filter its own mesh instance to write into.
		_m = _mf.mesh;

		_vertices = new Vector3[_maxTriangles * 3];
		_vcolors = new Color[_maxTriangles * 3];
		_triangles_listA = new MGDynamicTriangle[_maxTriangles];
		_triangles_listB = new MGDynamicTriangle[_maxTriangles];

		// List A starts as the current list; the double-buffered Update swaps the two roles on
		// each call.
		_triangles_listCurrent = _triangles_listA;
		_triangles_listAlternate = _triangles_listB;
	}
	
	/// <summary>
	/// inSize is a half-extent: with position (0,0,0) and size (1,2) the corners are (-1,2), (1,2),
	/// (-1,-2) and (1,-2). They are split into two triangles along the top-right to bottom-left
	/// diagonal.
	/// </summary>
	public MGQuad addQuad(Vector3 inPosition, Vector2 inSize, Color inColor, float inFadeBy = 0) {
		// A quad needs two triangles, so this returns null once fewer than two slots remain.
		if (_tNum >= _maxTriangles-1) { Debug.LogWarning("### Ran out of triangles in MGColorMesh"); return null; }

		MGDynamicTriangle triangleA = new MGDynamicTriangle(
			inPosition + new Vector3(-inSize.x, inSize.y, 0),
			inPosition + new Vector3(inSize.x, inSize.y, 0),
			inPosition + new Vector3(-inSize.x, -inSize.y, 0),
			inColor, inColor, inColor, 1, inFadeBy
		);
		
		MGDynamicTriangle triangleB = new MGDynamicTriangle(
			inPosition + new Vector3(-inSize.x, -inSize.y, 0),
			inPosition + new Vector3(inSize.x, inSize.y, 0),
			inPosition + new Vector3(inSize.x, -inSize.y, 0),
			inColor,inColor,inColor,1, inFadeBy
		);
		
		addTriangle(triangleA);
		addTriangle(triangleB);

		// The returned quad holds the same triangle objects stored in the list, so changes made
		// through it show in the next Update.
		return new MGQuad() { triangle_A = triangleA, triangle_B = triangleB };
	}

	public void addTriangle(MGDynamicTriangle dTriangle) {
		// When the list is full the triangle is dropped without a warning.
		if (_tNum >= _maxTriangles) return;
		_triangles_listCurrent[_tNum] = dTriangle;
		_tNum++;
	}

	/// <summary>
	/// Runs Update once so the mesh holds current data before normals and bounds are recalculated.
	/// </summary>
	public void optimizeMesh() {
		if (_m != null) {
			Update();
			_m.RecalculateNormals();
			_m.RecalculateBounds();
			_mf.mesh = _m;
		}
		else Debug.LogWarning("### Mesh is null: " + name);
	}

	public void recalculateBounds() {
		_m.RecalculateBounds();
	}

	/// <summary>
	/// Indexes the current list directly; in the double-buffered mode expired triangles are
	/// compacted out each Update, so indices taken earlier can point to other triangles.
	/// </summary>
	public void setColor(int triangleIndex, int triangleCount, Color inColor) {
		for (int i = 0; i<triangleCount; i++) {
			_triangles_listCurrent[triangleIndex + i].setColor(inColor);
		}
	}

	public void setVertices(int triangleIndex, int triangleCount, Vector3 [] inVertices) {
		for (int i = 0; i<triangleCount; i++) {
			_triangles_listCurrent[triangleIndex + i].setVertices(inVertices);
		}
	}

	public void Update() {
		int triCount = 0;
		int vCount = 0;
		int[] newTriangles = new int[_tNum * 3];
		switch(objectMode) {
		case ENUM_ObjectMode.triangles_doubleBufferedWithLifespanAndFade:
			for (int i = 0; i<_tNum; i++) {
				// Each call draws a live triangle, then lowers its lifespan by fadeBy and rescales
				// its colors from the base colors. With fadeBy 0.25 it is drawn at lifespan 1,
				// 0.75, 0.5 and 0.25, reaches 0, and is dropped on the fifth call. A fadeBy of 0
				// never expires.
				if (_triangles_listCurrent[i].lifespan > 0) {
					_vertices[vCount] = _triangles_listCurrent[i].triangle[0] + _triangles_listCurrent[i].position;
					_vertices[vCount+1] = _triangles_listCurrent[i].triangle[1] + _triangles_listCurrent[i].position;
					_vertices[vCount+2] = _triangles_listCurrent[i].triangle[2] + _triangles_listCurrent[i].position;

					newTriangles[vCount] = vCount;
					newTriangles[vCount+1] = vCount+1;
					newTriangles[vCount+2] = vCount+2;
					
					_vcolors[vCount] = _triangles_listCurrent[i].tColors[0];
					_vcolors[vCount+1] = _triangles_listCurrent[i].tColors[1];
					_vcolors[vCount+2] = _triangles_listCurrent[i].tColors[2];

					if (_triangles_listCurrent[i].fadeBy != 0) {
						_triangles_listCurrent[i].lifespan -= _triangles_listCurrent[i].fadeBy;

						// Color multiplication scales all four channels, alpha included, so the
						// triangle darkens and fades together.
						_triangles_listCurrent[i].tColors[0] = _triangles_listCurrent[i].tColorsBase[0] * _triangles_listCurrent[i].lifespan;
						_triangles_listCurrent[i].tColors[1] = _triangles_listCurrent[i].tColorsBase[1] * _triangles_listCurrent[i].lifespan;
						_triangles_listCurrent[i].tColors[2] = _triangles_listCurrent[i].tColorsBase[2] * _triangles_listCurrent[i].lifespan;
					}
					
					vCount+=3;
					
					// Survivors are packed from index 0 of the alternate list, so after the swap
					// the current list holds only live triangles and _tNum counts them.
					_triangles_listAlternate[triCount] = _triangles_listCurrent[i];
					triCount++;
				}
			}
			
			//--swap arrays
			MGDynamicTriangle [] tArr = _triangles_listCurrent;
			_triangles_listCurrent = _triangles_listAlternate;
			_triangles_listAlternate = tArr;

			_tNum = triCount;
			break;
		
		case ENUM_ObjectMode.triangles_singleBufferedWithMovement:
			for (int i = 0; i<_tNum; i++) {
				_vertices[vCount] = _triangles_listCurrent[i].triangle[0] + _triangles_listCurrent[i].position;
				_vertices[vCount+1] = _triangles_listCurrent[i].triangle[1] + _triangles_listCurrent[i].position;
				_vertices[vCount+2] = _triangles_listCurrent[i].triangle[2] + _triangles_listCurrent[i].position;
				
				_vcolors[vCount] = _triangles_listCurrent[i].tColors[0];
				_vcolors[vCount+1] = _triangles_listCurrent[i].tColors[1];
				_vcolors[vCount+2] = _triangles_listCurrent[i].tColors[2];

				newTriangles[vCount] = vCount;
				newTriangles[vCount+1] = vCount+1;
				newTriangles[vCount+2] = vCount+2;
				vCount+=3;
			}
			
			break;
		}
		
		//--compile mesh from building vertices
		_m.vertices = _vertices;
		_m.colors = _vcolors;
		_m.triangles = newTriangles;
	}
}
