using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class data_Method{
	public string		methodName = string.Empty;
	public string		accessibility;		//public, private, protected, etc
	public ENUM_DataType		returnType;			//void, int, etc, custom for custom type
	public List<data_Variable> 	methodParameters = new List<data_Variable>();
	
	public string		customReturnTypeName = "UNKNOWN_TYPE";	//CustomReturnType, if returnType == custom
	public List<string>		bodyLines = new List<string>();	//List of code, each item is equal to a newline
	public string		overrideInfo = string.Empty;
}
