using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Loads TextureAtlas XML sheets into static caches: one material and texture per atlas, keyed by
/// the image name before its first dot, and one blueprint per sprite name across all loaded
/// atlases.
/// </summary>
public class MGAtlasLoader
{
	static Shader unlitShader = null; 
	static Dictionary<string, MGSpriteBlueprint> templateSprites = new Dictionary<string, MGSpriteBlueprint>(); //the full list of ALL spritesheet sprites loaded at any given point.
	static Dictionary<string, Material> atlasMaterials = new Dictionary<string, Material>();
	static Dictionary<string, Texture> atlasTextures = new Dictionary<string, Texture>();
	static string texPath; 

	public static bool spritesLoadedInEditor = false; //DEBUG

	/// <summary>
	/// Only drops references; assets stay loaded unless unloadSheet ran for them.
	/// </summary>
	public static void clearExistingData() //nukes all references, probably should only be used to wipe the slate prior to a world/context change.
	{
		templateSprites.Clear();
		atlasMaterials.Clear();
		atlasTextures.Clear();
	}

	/// <summary>
	/// Returns only sprites created by this call; an atlas already cached yields an empty list. A
	/// non-zero manual size replaces the texture size used to build render data.
	/// </summary>
	public static List<MGSpriteBlueprint> loadSheet(string basePath, string xmlPath, Shader inCustomShader = null, int manualTexWidth = 0, int manualTexHeight = 0){

		List<MGSpriteBlueprint> newSprites = new List<MGSpriteBlueprint>();
		
		TextAsset resourceData = (TextAsset)Resources.Load(basePath + xmlPath, typeof(TextAsset));
			if (resourceData == null) {
				Debug.LogError("failed to find asset: " + xmlPath);
			return newSprites;
		}
		//use xmldocument to read resourceData and instantiate new MGSpriteBlueprint objects from
		//to fill a list which is the return "value" of this func, the list of newBlueprints.
		//the atlas blueprint is nothing by itself - there is nothing we need to keep a reference of.
		//what's important - all references to MGSpriteBlueprint objects should be kept in a static list.

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(resourceData.ToString());
		XmlNamedNodeMap nodes = xmlDoc.GetElementsByTagName("TextureAtlas")[0].Attributes;
		texPath = nodes.GetNamedItem("imagePath").Value;//get atlas texture name
		// "sheet.png" gives the key "sheet"; everything after the first dot is dropped.
		string subTexName = texPath.Split('.')[0]; 
		//can enter atlas texture name (without file extensions) in dictionaries to retrieve prepared references to individual atlas materials/textures

		if(atlasMaterials == null)
		{
            atlasMaterials = new Dictionary<string, Material>();
		}

		if(atlasTextures == null)
		{
			atlasTextures = new Dictionary<string, Texture>();
		}

		// The shared shader is looked up once and reused; a custom shader applies only to the
		// atlas loaded with it.
		if (unlitShader == null) {///should not run every time
						unlitShader = Shader.Find ("Custom/MGBasic_VColor_TexAlphaMask");//for floating point precision errors which occur with Unlit/Transparent shader in Unity4 and leads to flickering textures.
				}


		if (atlasMaterials.ContainsKey(subTexName)){
			//if we have already processed this atlas
			return newSprites;
		}

		Texture atlasTex = Resources.Load(basePath+subTexName, typeof(Texture)) as Texture;
		if (atlasTex != null) atlasTex.filterMode = FilterMode.Bilinear;
		Shader shaderToUse = unlitShader;
		if (inCustomShader != null) {
			shaderToUse = inCustomShader;
		}
		Material atlasMaterial = new Material(shaderToUse);
		atlasMaterial.name = "atlas_"+atlasTex;
		atlasMaterial.SetTexture("_MainTex", atlasTex);
		// The material is cached before the texture check, so a missing texture still marks the
		// atlas as processed.
		atlasMaterials[subTexName] = atlasMaterial;

		if (atlasTex == null) {
			Debug.LogError ("MGAtlasLoader > failed to load atlas texture (filename:" + subTexName + ") referenced in atlas XML: " + xmlPath);
				}
		atlasTextures [subTexName] = atlasTex;
		
		XmlNodeList spriteNodeList = xmlDoc.GetElementsByTagName("SubTexture");
		
		List<MGSpriteBlueprint> tempBlueprints = new List<MGSpriteBlueprint>();
		
		//need an array to reference while we run through constructing the frames list for flipbook-style blueprints.
		
		foreach(XmlNode subTexNode in spriteNodeList)
		{
			MGSpriteBlueprint spData = new MGSpriteBlueprint();
			
			nodes = subTexNode.Attributes;//working with the subtexture node now
			string spriteName = nodes.GetNamedItem ("name").Value;
			
			string [] pathParts = spriteName.Split('/');
			
			// Only the last path segment is kept, so equal file names from different folders share
			// one key.
			if(pathParts.Length > 1)//this sprite resided in a subdirectory
			{
				spriteName = pathParts[pathParts.Length - 1];
			}
			
			int xPos = int.Parse(nodes.GetNamedItem ("x").Value);
			int yPos = int.Parse(nodes.GetNamedItem ("y").Value); 
			int width = int.Parse(nodes.GetNamedItem ("width").Value);
			int height = int.Parse(nodes.GetNamedItem ("height").Value);
			
			int fW=0; int fH=0;
			int fX=0; int fY=0;
			// Absent frame attributes stay 0.
			if(nodes.GetNamedItem ("frameX") != null)
			{
				fX = int.Parse(nodes.GetNamedItem ("frameX").Value);
			}
			if(nodes.GetNamedItem ("frameY") != null)
			{
				fY = int.Parse(nodes.GetNamedItem ("frameY").Value);
			}
			if(nodes.GetNamedItem ("frameWidth") != null)
			{
				fW = int.Parse(nodes.GetNamedItem ("frameWidth").Value);
			}
			if(nodes.GetNamedItem ("frameHeight") != null)
			{
				fH = int.Parse(nodes.GetNamedItem ("frameHeight").Value);
			}
			
			spData.initData (spriteName, width, height, xPos, yPos, fW, fH, fX, fY);
			
			tempBlueprints.Add (spData);
		}
		
		foreach(MGSpriteBlueprint blueprint in tempBlueprints){
			
			// A name with "f0001" after its first character starts an animation: it is renamed to
			// its base name as frame 1, and matching frames follow from index 2 in XML order, not
			// by their numbers. Later frames stay registered under their own names too.
			int firstFrameTagIndex = blueprint.spriteName.IndexOf ("f0001");
			bool hasAnims = firstFrameTagIndex > 0;
			List<MGSpriteBlueprint> spriteAnimComponents = new List<MGSpriteBlueprint> ();
			if(hasAnims){
				string [] nameParts = blueprint.spriteName.Split (new string[] { "_f0001" }, System.StringSplitOptions.None); //HEY - BE SURE AND THAT FULL NAME "_f0001" BEHIND THE SOURCE PNG ALREADY. people.
				string baseName = nameParts[0];
				blueprint.spriteName = baseName;//reassign, since it's in future reference naming right at the moment
				spriteAnimComponents = getSpriteDataArrayFromExistingArrayWithNamesMatching(baseName, tempBlueprints, blueprint);
				
				//resize array for frame data
				blueprint.prepArraysWithNumFrames(spriteAnimComponents.Count + 1);
			} else {
				blueprint.prepArraysWithNumFrames (1);
			}
			
			int texWidth = (int)((float)atlasTex.width / 1);
			if(manualTexWidth != 0)
			{
				texWidth = manualTexWidth;//DEBUG this is for cracking when multilple atlases are in single xml; 1536 = 100% right now anyway for what we're doing - but keep note!
			}
			
			int texHeight = (int)((float)atlasTex.height / 1);
			if(manualTexHeight != 0)
			{
				texHeight = manualTexHeight;
			}
			
			blueprint.createBaseRenderDataFromSourceSize(texWidth, texHeight);
			
			if(spriteAnimComponents.Count > 0)
			{
				int fI = 2; //start subsequent frame indices at 2
				foreach(MGSpriteBlueprint comp in spriteAnimComponents){
					if(blueprint == comp){
						continue;
					}
					blueprint.addRenderDataFromSourceWidth(texWidth, texHeight, fI++, comp.w, comp.h, comp.ox, comp.oy, comp.fw, comp.fh, comp.fx, comp.fy);
				}
				
				blueprint.totalFrames = spriteAnimComponents.Count + 1;
			} else {
				blueprint.totalFrames = 1;
			}
				
			blueprint.texID = 0;
			
			blueprint.atlasTexName = subTexName;
			
			// A duplicate name replaces the earlier blueprint after the warning.
			if(templateSprites.ContainsKey(blueprint.spriteName))
			{
				Debug.LogWarning ("more than one sprite was loaded with the name: " + blueprint.spriteName + " newAtlas: " + texPath + " oldAtlas: " + templateSprites[blueprint.spriteName].atlasTexName);
			}
			templateSprites[blueprint.spriteName] = blueprint;
			 
			newSprites.Add(blueprint); 
		}//end loop through sheetSprites
		
		return newSprites;
	} //end import sheet

	
	/// <summary>
	/// Unloads the atlas texture and removes its material, texture and every sprite registered from
	/// it; an atlas never loaded only logs an error.
	/// </summary>
	public static void unloadSheet(string basePath, string xmlPath){
		
		TextAsset resourceData = (TextAsset)Resources.Load(basePath+xmlPath, typeof(TextAsset));
		if (resourceData == null) {
						Debug.Log ("failed to find asset: " + xmlPath);
						return;
		}
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(resourceData.ToString());
		XmlNamedNodeMap nodes = xmlDoc.GetElementsByTagName("TextureAtlas")[0].Attributes;
		texPath = nodes.GetNamedItem("imagePath").Value;//get atlas texture name
		string subTexName = texPath.Split('.')[0]; 

		if(!atlasMaterials.ContainsKey(subTexName))
		{
			Debug.LogError("atlasMaterials does not contain key: " + subTexName);
			return;
		}

		Resources.UnloadAsset(atlasTextures[subTexName]);
		atlasMaterials[subTexName] = null;
		atlasTextures[subTexName] = null;
		atlasMaterials.Remove(subTexName);
		atlasTextures.Remove(subTexName);

		// Keys are gathered first because removing entries while enumerating a Dictionary throws.
		List<string> keysMarked = new List<string>();
		foreach(KeyValuePair<string, MGSpriteBlueprint> kvp in templateSprites)
		{
			if(kvp.Value.atlasTexName == subTexName)
			{
				keysMarked.Add(kvp.Value.spriteName);
			}
		}
		
		for(int i=0; i<keysMarked.Count; i++)
		{
			templateSprites[keysMarked[i]] = null;
			templateSprites.Remove(keysMarked[i]);
		}
		
	} //end unload sheet

	/// <summary>
	/// Returns blueprints named base + "_f" + integer whose base equals inStringMatch, skipping
	/// inBaseExclude; "run_f0003" matches "run", "runner_f0003" does not.
	/// </summary>
	public static List<MGSpriteBlueprint> getSpriteDataArrayFromExistingArrayWithNamesMatching(string inStringMatch, List<MGSpriteBlueprint> inArray, MGSpriteBlueprint inBaseExclude){
		
		//gets an array of sprite results from anims fitting fucked up name patterns
		//e.g. sprite_animabc_01.png, sprite_animabc_02.png, etc
		List<MGSpriteBlueprint> tArray = new List<MGSpriteBlueprint>();
		
		foreach(MGSpriteBlueprint bprint in inArray){
			if(bprint == inBaseExclude){//exclude base sprite
				continue;
			}	
			
			string spriteName = bprint.spriteName;
			
			int cDelim = spriteName.LastIndexOf ("_f");
			if(cDelim>0 && int.TryParse(spriteName.Substring(cDelim + 2), out int cFrame)){ //found frame delimiter
				string baseName = spriteName.Substring(0, cDelim);
				if(baseName.Length==inStringMatch.Length){//vs '==' - this is important, as it's possible for atlas spritesheet  to contain names with shared characters but much longer fullnames
					if(baseName.IndexOf(inStringMatch)>=0){
						tArray.Add (bprint);
					}
				}
			}
		}
		
		return tArray;
	} //end get sprites with names matching

	
	/// <summary>
	/// Unknown or unloaded names give null with a warning.
	/// </summary>
	public static Material getAtlasMaterialNamed(string inName){
		if(!atlasMaterials.ContainsKey(inName) || atlasMaterials[inName]==null){//soft fail
			Debug.LogWarning ("MGAtlasLoader > no material exists named: " + inName);
			return null;
		}
		return atlasMaterials[inName];
	}

	public static Texture getAtlasTextureNamed(string inName){
	
		if(!atlasTextures.ContainsKey(inName) || atlasTextures[inName]==null){//soft fail
			Debug.LogWarning ("MGAtlasLoader > no texture exists named: " + inName);
			return null;
		}
		return atlasTextures[inName];
	}
	
	public static bool checkSpriteExists(string inName){
		return templateSprites.ContainsKey(inName);	
	}
	
	public static MGSpriteBlueprint getSpriteNamed(string inName){
		if(!templateSprites.ContainsKey(inName)){//soft fail
			Debug.LogWarning ("MGAtlasLoader > no sprite exists named: " + inName);
			return null;
		}
		return templateSprites[inName];
	}
} //end mgAtlasLoader class
