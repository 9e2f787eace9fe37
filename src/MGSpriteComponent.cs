using UnityEngine;

public class MGSpriteComponent : MonoBehaviour
{
	/// <summary>
	/// Two triangles, 0-1-2 and 1-3-2, cover the four-corner quad.
	/// </summary>
	public static int[] spriteIndices = new int[] {0,1,2, 1,3,2};
	protected static int[] staticIndices = new int[] {0,1,2, 1,3,2};
	
	protected MeshFilter _spriteMeshFilter;
	protected MGSpriteBlueprint _spriteData; //holds unique data for the sprite sheet the sprite applies to, so it can swap textures/etc

	public MGBaseObject obj; //the object this sprite applies to
	
	//renderer
	private float _w=1;
	private float _h=1;
	
	protected float _totalFrames = 1f;
	private float _frameRate; // number of frames per second
	
	[HideInInspector]
	public bool loopAnimation;
	
	[HideInInspector]
	public bool autoDestruct;
	
	[HideInInspector]
	public float autoDestructLifespan;

	protected float _subFrame;
	protected int _currentFrame;
	
	/// <summary>
	/// Stored in unscaled units. The getter multiplies by the current localScale and the setter
	/// divides by it.
	/// </summary>
	public virtual float w{
		get { return (_w * transform.localScale.x); }
		set { _w = value / transform.localScale.x; }
	}
	
	public virtual float h{
		get { return (_h * transform.localScale.y); }
		set { _h = value / transform.localScale.y; }
	}
	
	public virtual float w2{
		get { return w*0.5f;}
	}
	public virtual float h2{
		get { return h*0.5f;}
	}
	
	public MGSpriteBlueprint spriteData{
		get { return _spriteData; }
	}
	
	public float framerate{
		get { return _frameRate; }
		set { _frameRate = value; }
	}
	
	public virtual void createSpriteData(MGSpriteBlueprint inSprite, MGBaseObject inObj){
		obj = inObj;
		// With a null sprite only obj is set. No mesh or renderer is added, and frame updates skip
		// because _spriteData stays null.
		if(inSprite == null){
			return;
		}
		
		//add a mesh filter
		_spriteMeshFilter = gameObject.AddComponent<MeshFilter>();
		
		//if there is not an existing one:
		if(_spriteMeshFilter.sharedMesh == null)
		{
			_spriteMeshFilter.sharedMesh = new Mesh();
			_spriteMeshFilter.sharedMesh.name = "m_"+inSprite.spriteName;
		}
		
		Mesh mesh = _spriteMeshFilter.sharedMesh;
		mesh.vertices = inSprite.getVertices(0);
		mesh.triangles = staticIndices;
		mesh.uv = inSprite.getUVs(0);
		mesh.RecalculateNormals();
		
		mesh.RecalculateBounds();
		
		//add a mesh renderer
		MeshRenderer mRenderer = gameObject.AddComponent<MeshRenderer>();
		
		// Taken from world-space renderer bounds after the mesh is filled. The setter then removes
		// the scale.
		w = GetComponent<Renderer>().bounds.size.x;
		h = GetComponent<Renderer>().bounds.size.y;

		mRenderer.sharedMaterial = MGAtlasLoader.getAtlasMaterialNamed(inSprite.atlasTexName);
		
		_totalFrames = inSprite.totalFrames;

		_spriteData = inSprite;
	}
	
	public void swapSpriteDataByName(string inSpriteName){
		swapSpriteData(MGAtlasLoader.getSpriteNamed(inSpriteName));
	}
	
	public void swapSpriteData(MGSpriteBlueprint inSprite){
		//if there is not an existing one:
		_spriteMeshFilter = gameObject.GetComponent<MeshFilter>();
		if(_spriteMeshFilter == null)
		{
			Debug.LogError ("swapSpriteData failed - no MeshFilter (:" + this + ")");
			return;
		}

		//rebuild mesh with new material mapping, et cetera
		Mesh mesh = _spriteMeshFilter.mesh;
		mesh.vertices = inSprite.getVertices(0);
		mesh.uv = inSprite.getUVs(0);
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		MeshRenderer mRenderer = gameObject.GetComponent<MeshRenderer>();
		
		mRenderer.sharedMaterial = MGAtlasLoader.getAtlasMaterialNamed(inSprite.atlasTexName);
		
		w = GetComponent<Renderer>().bounds.size.x;
		h = GetComponent<Renderer>().bounds.size.y;
		
		_totalFrames = inSprite.totalFrames;
		
		_spriteData = inSprite;
	}
	public void refresh(){
		setCurrentFrame (0);
	}
	
	public int currentFrame
	{
		get { return _currentFrame;}
	}
	
	public void setSubFrame(float inSubFrame)
	{
		// setCurrentFrame resets _subFrame to the whole frame, so the fractional value is restored
		// afterwards.
		setCurrentFrame((int)Mathf.Floor (inSubFrame));
		_subFrame = inSubFrame;
	}
	
	//set and update uvs
	public void setCurrentFrame(float inCurrentFrame)
	{
		setCurrentFrame((int)inCurrentFrame);
	}
	
	public void setCurrentFrame(int inCurrentFrame)
	{
		if(inCurrentFrame < 0)//first round nullification
		{
			inCurrentFrame = 0;
		}
		
		// Clamps to 0..totalFrames-1. With 8 frames, 11 becomes 7.
		if(inCurrentFrame > _totalFrames - 1)//first round max
		{
			inCurrentFrame = (int)_totalFrames - 1;
		}
		
		// The mesh is rewritten only when the frame actually changes.
		bool updateSprite = !(_currentFrame == inCurrentFrame);
		
		_currentFrame = inCurrentFrame;
		_subFrame = _currentFrame;
		
		if(updateSprite)
		{
			updateSpriteFrame();
		}
	}
	
	private void updateSpriteFrame()
	{
		if(_spriteData != null)
		{
			Mesh mesh = _spriteMeshFilter.sharedMesh;
			if(mesh!=null){
				//assign new verts and uvs back to mesh
				mesh.vertices = _spriteData.getVertices(_currentFrame);
				mesh.uv = _spriteData.getUVs(_currentFrame);
				_spriteMeshFilter.sharedMesh = mesh;
			}
		}
	}
	public float totalFrames//total number of subframes for the whole source of this sprite, e.g. animal walk cycle = 8 frames, animal = 12 frames, whole spritesheet = 2048 frames
						//but it's static!!!!!!!
	{
		get{ return _totalFrames; }
	}
	
	void Update () {
		
		//self-destruct. the end.
		if(autoDestruct && autoDestructLifespan > 0f){
			// A lifespan of 0 means no timer. The object is destroyed once the countdown drops
			// below zero.
			autoDestructLifespan -= MGTime.deltaTime;
			
			if(autoDestructLifespan<0f){
				obj.destruct();
			}
		}
		//for autoloop, animate whatever source
		if(_frameRate != 0f    && totalFrames>1f)
		{
			_subFrame += _frameRate * MGTime.deltaP;
			
			if(_subFrame >= _totalFrames){
				// With autoDestruct set, reaching the end destroys the object even when looping.
				if(autoDestruct){
					obj.destruct ();
					return;
				} else if(loopAnimation){
					_subFrame = 0;
				} else {//reached max frame without loop anim
					_subFrame = _totalFrames-1f;
				}
			}
			
			// A negative frame rate plays backwards. Looping wraps to the last frame.
			if(_subFrame<0){
				if(loopAnimation){
					_subFrame = totalFrames-1f;
				} else {
					_subFrame = 0;
				}
			}
			
			// The mesh is touched only when the whole-frame index changes.
			if(Mathf.Floor(_subFrame) != _currentFrame){
				_currentFrame = (int)Mathf.Floor(_subFrame);
				updateSpriteFrame();
			}
		}
	}
} //end class
