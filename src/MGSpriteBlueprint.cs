using UnityEngine;

/// <summary>
/// Holds one quad's vertex positions and UVs per animation frame of an atlas sprite.
/// </summary>
public class MGSpriteBlueprint
{
	//Stores native sprite size in texture, texture x/y pos within sprite sheet, offsets for split-up sprites on platform
	//	also stores raw uvs and vertex positions fed to the render which will use the mesh result of this blueprint
	//put 'blueprint' in name here since this class prepares data for frame-by-frame animation of spritesheet sprites. not for other advanced stuff.
	public MGSpriteBlueprint()
	{
	}

	public string atlasTexName; //the atlas xml's relevant asset name

	public string spriteName;
	
	public int sw;	//full width and height of the source texture
	public int sh;	//extraneous to rendering calcs

	public int ox; //texture preferred x-position in texture. these are weirdos with draw order but you gotta know where the UVs start
	public int oy;
	
	public int w; //visible runtime width and height
	public int h;
	
	public int fw; //with strange trimming re: png cropping
	public int fh;
	public int fx;
	public int fy;
	
	public int totalFrames = 1;
	
	private Vector3[][] _vList; //array of arrays of vertex positions, one for each frame
	private Vector2[][] _uvList; //array of arrays of uv mappings, one for each frame, int frame index references

	public int texID;

	public bool isBitmapFontCharacter;
	
	/// <summary>
	/// Must run before addRenderDataFromSourceWidth, which writes into these arrays.
	/// </summary>
	public void prepArraysWithNumFrames(int inNumFrames){
		_vList = new Vector3[inNumFrames][];
		_uvList = new Vector2[inNumFrames][];
	}
	
	public virtual void initData(string inSpriteName, int inW, int inH, int inOX, int inOY, int inFW, int inFH, int inFX, int inFY){
		w = inW;
		h = inH;
		
		ox = inOX;
		oy = inOY;
		fw = inFW;
		fh = inFH;
		fx = inFX;
		fy = inFY;
		spriteName = inSpriteName;
		
		totalFrames = 1;
		
	}

	//creates a fresh rendererSet, ignoring whatever is currently there, using the file sourceSize in multiple calculations
	//let this one alone, it's for the main sprite
	public void createBaseRenderDataFromSourceSize(int inSW, int inSH){
		//Unity wants normalized UVs - normalized to spritesheet height/width - width is visible
		addRenderDataFromSourceWidth(inSW, inSH, 1, w, h, ox, oy, fw, fh, fx, fy);
	}
	
	/// <summary>
	/// Frame numbers here start at 1 and are stored at index inFrameNum - 1. getVertices and getUVs
	/// take the 0-based index.
	/// </summary>
	public virtual void addRenderDataFromSourceWidth(int inSW, int inSH, int inFrameNum, int inWidth, int inHeight, float inOX, float inOY, int inFW, int inFH, int inFX, int inFY){
		sw = inSW;
		sh = inSH;
		
		// With ox 64 in a 256-wide sheet this is 0.25. A width of 32 gives 0.125.
		float xNormPositionInTex = inOX / (float)inSW;
		float yNormPositionInTex = inOY / (float)inSH;
		float normSpriteWidth = (float)inWidth / (float)inSW;
		float normSpriteHeight = (float)inHeight / (float)inSH;
		
		//More weirdness with Unity - because they upend image positions, flip the y and height values; however, final values must account for upside-down image
		
		yNormPositionInTex = 1f-yNormPositionInTex;
		yNormPositionInTex -= normSpriteHeight;
		
		//New points should not take the sprite's offset into account - they are used for plotting the created rectangle for the UV mesh, and do not offset the UV points that wrap the individual texture
		
		//framed sprites must take position offset
		float frameXOffset = 0f;
		float frameYOffset = 0f;
		// Only the magnitudes of fx and fy count. With fw 100, fx 10 and w 60, the offset is -(50
		// - 40) = 10.
		if(inFW!=0){
			float _fw2 = inFW/2f; //width w/o offset center
			float _fw = (Mathf.Abs(inFX) + (inWidth/2f)); //width w/ offset center
			float frameOffsetX = _fw2 - _fw;

			frameXOffset = -frameOffsetX;
			
			float _fh2 = inFH/2f; //height w/o offset center
			float _fh = (Mathf.Abs(inFY) + (inHeight/2f)); //height w/ offset center

			float frameOffsetY = _fh2 - _fh;
			frameYOffset = -frameOffsetY;
		}
		
		
		// Corner order is top-left, top-right, bottom-left, bottom-right, matching the triangle
		// indices {0,1,2, 1,3,2}.
		Vector2 [] uvList = new Vector2[4];
		uvList[0].x = xNormPositionInTex;
		uvList[0].y = yNormPositionInTex + normSpriteHeight;
		
		uvList[1].x = xNormPositionInTex + normSpriteWidth;
		uvList[1].y = yNormPositionInTex + normSpriteHeight;
		
		uvList[2].x = xNormPositionInTex;
		uvList[2].y = yNormPositionInTex;
		
		uvList[3].x = xNormPositionInTex + normSpriteWidth;
		uvList[3].y = yNormPositionInTex;
		
		_uvList[inFrameNum-1] = uvList;
		
		
		Vector3 [] vList = new Vector3[4];
		vList[0].x = (-(inWidth)/2f) + frameXOffset;
		// Negating y puts vertex 0 at the top, pairing it with the top UV.
		vList[0].y = ((-(inHeight)/2f) + frameYOffset)*-1f;//*-1 for isometrics
		vList[0].z = 0;
		
		vList[1].x = ((inWidth)/2f) + frameXOffset;
		vList[1].y = ((-(inHeight)/2f) + frameYOffset)*-1f;
		vList[1].z = 0;
		
		vList[2].x = (-(inWidth)/2f) + frameXOffset;
		vList[2].y = ((inHeight)/2f + frameYOffset)*-1f;
		vList[2].z = 0;
		
		vList[3].x = ((inWidth)/2f) + frameXOffset;
		vList[3].y = ((inHeight)/2f + frameYOffset)*-1f;
		vList[3].z = 0;
		
		_vList[inFrameNum-1] = vList;
	}
	
	
	public Vector3[] getVertices(int frameNum){
		return _vList[frameNum];	
	}
	
	public Vector2[] getUVs(int frameNum){
		return _uvList[frameNum];	
	}
}
