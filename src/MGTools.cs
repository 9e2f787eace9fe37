using System;
using System.Collections.Generic;
using UnityEngine;

public class MGTools {
	/// <summary>
	/// Throws on an empty list. Subtracting 0.0001 keeps a value of exactly 1 in range: with Count
	/// 4, floor(3.9999) is 3. The seeded list is mutated: its first value is used, clamped to 0..1,
	/// and moved to the end, so n seeds repeat every n calls.
	/// </summary>
	public static type getRandomElementFromList<type>(List<type> inList, List<float> seededList = null) {
		int rndNum;

		if (seededList == null || seededList.Count < 1) {
			rndNum = (int)Mathf.Floor(UnityEngine.Random.value * (((float)inList.Count)-0.0001f));
		}
		else {
			float saveVal = seededList[0];
			float tempVal = seededList[0];
			if (tempVal<0) { 
				tempVal = 0;
				Debug.LogWarning("getRandomElementFromList() seeded val was < 0");
			}
			if (tempVal>1) {
				tempVal = 1;
				Debug.LogWarning("getRandomElementFromList() seeded val was > 1");

			}
			rndNum = (int)Mathf.Floor ( tempVal*(((float)inList.Count)-0.0001f));
			seededList.RemoveAt(0);
			seededList.Add(saveVal);
		}
		return inList[rndNum];
	}


	/// <summary>
	/// 125.7 gives "02:05". Minutes cap at 99 while seconds still come from the full value.
	/// </summary>
	public static string buildFullTimeCodeFromSeconds(float timeVal) {

		int minVal = (int)Mathf.Floor(timeVal/60);
		if (minVal>99) { minVal = 99;}
		int secondVal = (int)Mathf.Floor(timeVal)%60;

		string minString = minVal.ToString();
		if (minString.Length < 2) {
			minString = "0"+minString;
		}
		string secondString = secondVal.ToString();
		if (secondString.Length < 2) {
			secondString = "0"+secondString;
		}
		return minString+":"+secondString;
	}

	/// <summary>
	/// foreach over a Transform visits all direct children, inactive ones included.
	/// </summary>
	public static void recursiveLayerChange(Transform inTransform, string inLayerName) {
		inTransform.gameObject.layer = LayerMask.NameToLayer(inLayerName);

		foreach (Transform item in inTransform) {
			recursiveLayerChange(item, inLayerName);
		}
	}


	// returns the first parent component of entered type
	public static T getFirstComponentInParentHeirarchy<T>(MGBaseObject inStartingObj, MGBaseObject inTerminationObj=null) where T : Component {
		return findComponentInParentHeirarchy<T>(inStartingObj.gameObject, inTerminationObj != null ? inTerminationObj.gameObject : null);
	}

	/// <summary>
	/// Starts at the parent, so the starting object's own components are never checked. The
	/// termination object's components are checked, but nothing above it.
	/// </summary>
	static public T findComponentInParentHeirarchy<T>(GameObject inStartingObj, GameObject inTerminationObj=null) where T : Component {
		// if starting obj is the termination obj or has no parent... end
		if (inStartingObj == inTerminationObj) {
			return null;
		}
		if (inStartingObj.transform.parent == null) {
			return null;
		}

		// try to find object in components of the parent game object
		T returnObj = inStartingObj.transform.parent.gameObject.GetComponent<T>();
		// if we found it, return it
		if (returnObj != null) {
			return returnObj;
		}
		// else if the next parent isn't null
		else if (inStartingObj.transform.parent != null) {
			// run this function on the next parent
			return findComponentInParentHeirarchy<T>(inStartingObj.transform.parent.gameObject, inTerminationObj);
		}
		// else return null
		else {
			return null;
		}
	}

	/// <summary>
	/// Moves the origin from the bottom-left corner to the screen center, e.g. (960, 540) on
	/// 1920x1080 becomes (0, 0).
	/// </summary>
	public static Vector3 getCentroidalScreenPosition(Vector3 inNonCentroidalPosition) {
		// create offesets
		return new Vector3(inNonCentroidalPosition.x - Screen.width/2f, inNonCentroidalPosition.y - Screen.height/2f, inNonCentroidalPosition.z);
	}

	/// <summary>
	/// "camelCase" gives "Camel Case". Whitespace is dropped, so "my var" gives "Myvar". Each
	/// capital after the first gets a space, so "ID" gives "I D".
	/// </summary>
	public static String ToSpaceSeparatedStringFromCamelCase(string inString) {
		// this will store our return string
		string returnString = string.Empty;
		// index of the current character in the string
		int charCount = 0;
		foreach (char c in inString) {                
			// if we already have more than one letter and this letter is lowercase
			if (returnString.Length > 0 && Char.IsLower(c)) {

				// if this is the first character in the string
				if (charCount==0) {
					// append c as uppercase
					returnString += c.ToString().ToUpper();
				}
				else {
					returnString += c.ToString();
				}
			}
			// if the current letter is NOT a whitespace character
			else if (!Char.IsWhiteSpace(c)) {
				// if we already have the first letter and this letter is uppercase
				if (returnString.Length > 0 && Char.IsUpper(c)) {
					// append letter and a space
					returnString += " "+c.ToString().ToUpper();
				}
				else {
					// append letter as uppercase
					returnString += c.ToString().ToUpper();
				}
			}
			charCount++;
		}
		// return our string
		return returnString;
	}

	/// <summary>
	/// The second character is uppercased rather than kept, and the whole result is uppercased:
	/// "camelCase" gives "CAMEL CASE".
	/// </summary>
	public static String ToUpperFromCamelCase(string inString) {
		// this will store our return string
		string returnString = string.Empty;
		// index of the current character in the string
		int charCount = 0;
		foreach (char c in inString) {                
			// if we already have more than one letter and this letter is lowercase
			if (returnString.Length > 1 && Char.IsLower(c)) {

				// if this is the first character in the string
				if (charCount==0) {
					// append c as uppercase
					returnString += c.ToString().ToUpper();
				}
				else {
					returnString += c.ToString();
				}
			}
			// if the current letter is NOT a whitespace character
			else if (!Char.IsWhiteSpace(c)) {
				// if we already have the first letter and this letter is uppercase
				if (returnString.Length > 0 && Char.IsUpper(c)) {
					// append letter and a space
					returnString += " "+c.ToString().ToUpper();
				}
				else {
					// append letter as uppercase
					returnString += c.ToString().ToUpper();
				}
			}
			charCount++;
		}
		// return our string
		return returnString.ToUpper();
	}

	/// <summary>
	/// Capitalizes the first letter at the start and after each '.'. A digit or symbol before that
	/// letter cancels it, so "a. 2b" gives "A. 2b". Other letters are left as they are.
	/// </summary>
	public static String ToSentenceCase(string inString) {
		// this will store our return string
		string returnString = string.Empty;
		// is this the first character of a sentence
		bool isFirstCharacter = true;
		foreach (char c in inString) {                
			// if the current letter is NOT a whitespace character
			if (!Char.IsWhiteSpace(c) && !Char.IsLetter(c)) { isFirstCharacter = false;}

			// if this is the start of a sentence and this is a letter
			if (isFirstCharacter && Char.IsLetter(c)) {
				// append c as uppercase
				returnString += c.ToString().ToUpper();
				isFirstCharacter = false;
			}
			else {
				
				if (c=='.') {isFirstCharacter=true;}
				returnString += c.ToString();
			}
		}
		// return our string
		return returnString;
	}

	/// <summary>
	/// Only whitespace starts a new word, and leading symbols do not cancel it: "(hi there" gives
	/// "(Hi There".
	/// </summary>
	public static String ToCapitalCase(string inString) {
		// this will store our return string
		string returnString = string.Empty;
		// is this the first character of a word
		bool isFirstCharacter = true;
		foreach (char c in inString) {                

			// if this is the start of a word and this is a letter
			if (isFirstCharacter && Char.IsLetter(c)) {
				// append c as uppercase
				returnString += c.ToString().ToUpper();
				isFirstCharacter = false;
			}
			else {
				if (Char.IsWhiteSpace(c)) {isFirstCharacter=true;}
				returnString += c.ToString();
			}
		}
		// return our string
		return returnString;
	}

	/// <summary>
	/// Returns the world center of the final bounds and counts only active renderers. Scale is
	/// uniform and first set from width alone; if the height is still too big, it is reduced again.
	/// Example: bounds 1x4 in a 2x2 frame scale to 2, giving height 8, then 2 * 2 / 8 = 0.5, giving
	/// height 2.
	/// </summary>
	public static Vector3 Fit3DModelToFrame(Transform inModel, float inWidth, float inHeight, bool scaleIfSmaller = false) {
		// get bounds of model
		Bounds modelBounds = new Bounds();
		Renderer[] modelRenderers = inModel.GetComponentsInChildren<Renderer>(false);
		foreach (Renderer modelRenderer in modelRenderers) {
			// A zero-size Bounds is replaced rather than encapsulated, so the union does not
			// stretch to include the origin.
			if (modelBounds.size == Vector3.zero) {
				modelBounds = modelRenderer.bounds;
			}
			else {
				modelBounds.Encapsulate(modelRenderer.bounds);
			}
		}

		// if the size of the target object is larger than our popup frame OR scaleIfSmaller==true
		if (scaleIfSmaller || modelBounds.size.x > inWidth || modelBounds.size.y > inHeight) {
			// scale popupVisuals down so it fits nicely
			inModel.transform.localScale = Vector3.one * inWidth / modelBounds.size.x;

			// find it's bounds again because they depend on the scale
			modelBounds = new Bounds();			
			// The re-measure uses only MeshRenderer and SkinnedMeshRenderer, not every Renderer
			// like the first pass.
			MeshRenderer[] modelMeshRenderers = inModel.GetComponentsInChildren<MeshRenderer>(false);
			foreach (MeshRenderer modelMeshRenderer in modelMeshRenderers) {
				if (modelBounds.size == Vector3.zero) {
					modelBounds = modelMeshRenderer.bounds;
				}
				else {
					modelBounds.Encapsulate(modelMeshRenderer.bounds);
				}
			}
			SkinnedMeshRenderer[] modelSkinnedMeshRenderers = inModel.GetComponentsInChildren<SkinnedMeshRenderer>(false);
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in modelSkinnedMeshRenderers) {
				if (modelBounds.size == Vector3.zero) {
					modelBounds = skinnedMeshRenderer.bounds;
				}
				else {
					modelBounds.Encapsulate(skinnedMeshRenderer.bounds);
				}
			}

			// if scaled model is still too tall
			if (modelBounds.size.y > inHeight) {
				// scale popup visuals down again to fit height
				inModel.transform.localScale = Vector3.one * (inHeight/ modelBounds.size.y * inModel.transform.localScale.x);

				// find it's bounds again because they depend on the scale
				modelBounds = new Bounds();			
				MeshRenderer[] modelMeshRendererUpdated = inModel.GetComponentsInChildren<MeshRenderer>(false);
				foreach (MeshRenderer item in modelMeshRendererUpdated) {
					if (modelBounds.size == Vector3.zero) {
						modelBounds = item.bounds;
					}
					else {
						modelBounds.Encapsulate(item.bounds);
					}
				}
				SkinnedMeshRenderer[] skinnedMeshRendererUpdated = inModel.GetComponentsInChildren<SkinnedMeshRenderer>(false);
				foreach (SkinnedMeshRenderer item in skinnedMeshRendererUpdated) {
					if (modelBounds.size == Vector3.zero) {
						modelBounds = item.bounds;
					}
					else {
						modelBounds.Encapsulate(item.bounds);
					}
				}
			}
		}
		return modelBounds.center;
	}
	
	// takes in the player touch, a local or world position (use world and ignoreZ=true for checking rotatable inputs collider) of the BoxCollider (NOT THE COLLIDER OBJ) and the BoxCollider component itself - returns true if touch is within box
	public static bool IsPointWithinBoxCollider(Vector3 uiPoint, Vector3 colliderPos, BoxCollider collider, bool ignoreZ=true) {

		// if the x bounds are in check
		if (Mathf.Abs(uiPoint.x-(colliderPos.x + collider.center.x)) < collider.size.x * 0.5f) {
			// if the y bounds are in check
			if (Mathf.Abs(uiPoint.y -(colliderPos.y + collider.center.y)) < collider.size.y * 0.5f) {
				// if the z bounds are in check
				if (ignoreZ) {return true;}
				// Strict comparisons count points on an edge as outside. Collider rotation and
				// transform scale are not applied to size.
				if (Mathf.Abs(uiPoint.z - (colliderPos.z + collider.center.z)) < collider.size.z * 0.5f) {
					return true;
				}
			}
		}
		return false;
	}
}
