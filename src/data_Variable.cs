/*
 * Serializable record of a variable's name, data type and custom type name.
 */
using UnityEngine;

[System.Serializable]
public class data_Variable{
	public string		variableName;
	public ENUM_DataType	dataType;
	public string		customDataTypeName;
}
