/*
 * Reads typed values from XML attributes by name. When the attribute is absent, it falls back to a
 * caller-supplied default or an empty string and logs a Unity warning.
 */
using UnityEngine;
using System.Xml;


public class MGXML {

	/// <summary>
	/// Parses with the invariant culture, so "1.5" reads as 1.5 whatever the device locale. A value
	/// that is present but malformed throws from float.Parse instead of returning defaultVal.
	/// Unlike getStringAttribute, there is no null check here, so node must be non-null.
	/// </summary>
	public static float getFloatAttribute(XmlNode node, string attributeName, float defaultVal = -1, bool ignoreWarning = false) {

		if (node.Attributes.GetNamedItem(attributeName) != null) {
			return float.Parse(node.Attributes.GetNamedItem(attributeName).Value, System.Globalization.CultureInfo.InvariantCulture);
		}
		else {
			if (!ignoreWarning) { Debug.LogWarning("getFloatAttribute > could not find attribute: "+attributeName+" on "+node.Name);}
			return defaultVal;
		}
	}

	public static int getIntAttribute(XmlNode node, string attributeName, int defaultVal = -1, bool ignoreWarning = false) {
		
		if (node.Attributes.GetNamedItem(attributeName) != null) {
			// int.Parse here uses the current culture. An absent attribute gives defaultVal, which
			// is -1 unless passed.
			return int.Parse(node.Attributes.GetNamedItem(attributeName).Value);
		}
		else {
			if (!ignoreWarning) { Debug.LogWarning("getIntAttribute > could not find attribute: "+attributeName+" on "+node.Name); }
			return defaultVal;
		}
	}

	public static string getStringAttribute(XmlNode node, string attributeName, bool ignoreWarning = false) {

		if (node==null) {Debug.Log("node null while getting string attribute: "+attributeName); return string.Empty;}
		if (node.Attributes==null) {Debug.Log("node.Attributes null while getting string attribute: "+attributeName); return string.Empty;}

		if (node.Attributes.GetNamedItem(attributeName) != null) {
			return node.Attributes.GetNamedItem(attributeName).Value;
		}
		else {
			if (!ignoreWarning) { Debug.LogWarning("getStringAttribute > could not find attribute: "+attributeName+" on "+node.Name); }
			return string.Empty;
		}
	}



}
