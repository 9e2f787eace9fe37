/*
 * Turns Objective-C class source into C# text for a Unity project, working line by line with
 * string replacement rather than a real parser. parseHeader must run first: it reads the class and
 * base names, collects instance variables as private, promotes any named by @property to public,
 * and records declared methods in publicMethods or staticMethods. parseBody then walks the
 * implementation lines and matches each method start against those tables, creating entries for
 * init, update and undeclared methods. It appends each rewritten line, indented, to that method's
 * bodyLines, converting bracket message sends, alloc/init pairs, object creation calls and type
 * names. addLine applies one last pass of replacements and appends indented text to classString.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Holds both the parsed model (names, variable and method tables) and the generated output text
/// (classString), so one instance serves one converted class.
/// </summary>
public class ConvertedClass{
	/// <summary>
	/// Output buffer that addLine and addLineBreak grow; nothing in this class clears it.
	/// </summary>
	public string classString = string.Empty;
	
	/// <summary>
	/// Indentation depth used only by addLine for output. parseBody declares its own local tabLevel
	/// for brace depth, which hides this field inside that method.
	/// </summary>
	public int tabLevel = 0;
	public string className;
	public string baseClassName;
	/// <summary>
	/// Brace depth while reading header lines. It is a field, so it carries over between
	/// parseHeader calls. Variable lines are only parsed while it is above zero, inside the
	/// instance variable block.
	/// </summary>
	int _readingTabLevel = 0;
	
	public Dictionary<string,string> imports = new Dictionary<string, string>();
	
	public Dictionary<string,data_Variable> publicVariables = new Dictionary<string, data_Variable>();
	public Dictionary<string,data_Variable> privateVariables = new Dictionary<string, data_Variable>();
	public Dictionary<string,data_Variable> protectedVariables = new Dictionary<string, data_Variable>();
	public Dictionary<string,data_Variable> staticVariables = new Dictionary<string, data_Variable>();
	
	public Dictionary<string,data_Method> publicMethods = new Dictionary<string, data_Method>();
	public Dictionary<string,data_Method> rogueMethods = new Dictionary<string, data_Method>();
	/// <summary>
	/// Keyed by the literal "init", so at most one init entry is ever created from the body.
	/// </summary>
	public Dictionary<string,data_Method> inheritedMethodsTop = new Dictionary<string, data_Method>();
	/// <summary>
	/// Keyed by the whole source line of the update method rather than by method name.
	/// </summary>
	public Dictionary<string,data_Method> inheritedMethodsBottom = new Dictionary<string, data_Method>();
	public Dictionary<string,data_Method> staticMethods = new Dictionary<string, data_Method>();
	
	/// <summary>
	/// Callers check the prefix first. The method itself only tests Contains, then drops the first
	/// inRemove.Length characters wherever the match was. Example: removeFromStartOfLine("int ",
	/// "int a;") gives "a;".
	/// </summary>
	public string removeFromStartOfLine(string inRemove, string inLine){
		string retString = inLine;
		if(inLine.Contains(inRemove)){
			retString = inLine.Substring(inRemove.Length,inLine.Length - inRemove.Length);
		}
		return retString;
	}
	/// <summary>
	/// Strips at most one of each known leading type keyword, in the fixed order shown. Then, if a
	/// '*' is present, it keeps only the text after the first '*' and before any second one.
	/// Example: "Foo *bar;" becomes "bar;".
	/// </summary>
	public string removeDataTypeKeywordsFromString(string inString){
		inString = inString.Trim();
		if(inString.Length >= "int ".Length && inString.Substring(0,"int ".Length) == "int "){
			inString = removeFromStartOfLine("int ",inString);
		}
		if(inString.Length >= "float ".Length && inString.Substring(0,"float ".Length) == "float "){
			inString = removeFromStartOfLine("float ",inString);
		}
		if(inString.Length >= "bool ".Length && inString.Substring(0,"bool ".Length) == "bool "){
			inString = removeFromStartOfLine("bool ",inString);
		}
		if(inString.Length >= "string ".Length && inString.Substring(0,"string ".Length) == "string "){
			inString = removeFromStartOfLine("string ",inString);
		}
		if(inString.Length >= "List<DT_UNKNOWN> ".Length && inString.Substring(0,"List<DT_UNKNOWN> ".Length) == "List<DT_UNKNOWN> "){
			inString = removeFromStartOfLine("List<DT_UNKNOWN> ",inString);
		}
		if(inString.Length >= "Dictionary<string,DT_UNKNOWN> ".Length && inString.Substring(0,"Dictionary<string,DT_UNKNOWN> ".Length) == "Dictionary<string,DT_UNKNOWN> "){
			inString = removeFromStartOfLine("Dictionary<string,DT_UNKNOWN> ",inString);
		}
		if(inString.Length >= "MGBaseObject ".Length && inString.Substring(0,"MGBaseObject ".Length) == "MGBaseObject "){
			inString = removeFromStartOfLine("MGBaseObject ",inString);
		}
		
		
		if(inString.Contains("*")){
			string[] temp = inString.Split('*');
			if(temp.Length > 0){
				inString = temp[1];
			}
		}
		return inString;
	}
	/// <summary>
	/// inLine is a declaration with its leading "-(" or "+(" already removed. Example:
	/// "void)update:(float)t;" splits at the first ')' into "void" and "update:(float)t;". The
	/// return type becomes void, and the name is the text before the first ':', which is "update".
	/// Each later ':' segment, with '(' removed, is "float)t", which gives a float parameter named
	/// t. The method is stored in staticMethods or publicMethods and returned even when a duplicate
	/// name means it was not stored.
	/// </summary>
	public data_Method parseMethod(string accessibility, string inLine, bool isStatic){
		data_Method method = new data_Method();
		// The limit of 2 keeps every ')' after the return type in temp[1], so the parameter types
		// can be split out below.
		string[] temp = inLine.Split(new char[]{')'}, 2);
		method.returnType = evalDataTypeFromString(temp[0].Trim());
		if(method.returnType == ENUM_DataType.dt_custom){
			// Keeps the custom type name with its '*' removed, but any surrounding spaces stay.
			method.customReturnTypeName = temp[0].Replace("*",string.Empty);
		}
		
		if(temp.Length > 1){
			string buildStr = temp[1];
			buildStr = buildStr.Replace(";",string.Empty).Replace("{",string.Empty);
			
			string[] pieces2 = buildStr.Split(':');
			
			method.methodName = pieces2[0].Trim();
			
			for(int j = 1; j < pieces2.Length; j++){
				string srt = pieces2[j];
				srt = srt.Replace("(",string.Empty);
				data_Variable var = null;
				
				string[] type = srt.Split(')');
				if(type.Length > 1){
					var = new data_Variable();
					
					var.dataType = evalDataTypeFromString(type[0]);
					// Only the first word after the type is kept, which drops the next selector
					// part that follows in the same segment (as in "t with").
					var.variableName = type[1].Trim().Split(' ')[0];
					if(var.dataType == ENUM_DataType.dt_custom){
						string[] temp2 = type[0].Split('*');
						// The custom name is only set when the type text held a '*', meaning the
						// parameter was a pointer.
						if(temp2.Length > 1){
							var.customDataTypeName = temp2[0].Trim();
						}
					}
				}
				if(var != null){
					method.methodParameters.Add(var);
				}
			}
		}
		
		// Duplicates are logged and not stored. The first declaration of a name wins.
		if(method.methodName != string.Empty){
			if(isStatic == true){
				if(staticMethods.ContainsKey(method.methodName) == false){
					staticMethods.Add (method.methodName, method);
				}else{
					Debug.LogWarning("static method already define: " + method.methodName);
				}
			}else{
				if(publicMethods.ContainsKey(method.methodName) == false){
					publicMethods.Add (method.methodName, method);
				}else{
					Debug.LogWarning("public method already define: " + method.methodName);
				}
			}
		}else{
			Debug.LogError("failed to parse method > inLine: " + inLine);
		}
		
		return method;
	}
	
	/// <summary>
	/// Inverse of the type names written by doGlobalReplacements and matched by
	/// evalDataTypeFromString. Any value not listed here, such as dt_custom, yields "UNKNOWN_TYPE".
	/// </summary>
	public string getStringFromDataType(ENUM_DataType inDataType){
		switch(inDataType){
		case ENUM_DataType.dt_void:
			return "void";
			
		case ENUM_DataType.dt_list:
			return "List<DT_UNKNOWN>";
		
		case ENUM_DataType.dt_bool:
			return "bool";
		
		case ENUM_DataType.dt_float:
			return "float";
		
		case ENUM_DataType.dt_dictionary:
			return "Dictionary<string,DT_UNKNOWN>";
		
		case ENUM_DataType.dt_int:
			return "int";
						
		case ENUM_DataType.dt_string:
			return "string";
		
		case ENUM_DataType.dt_baseObj:
			return "MGBaseObject";
		}
		return "UNKNOWN_TYPE";
	}
	
	/// <summary>
	/// Compares the text against each enum name with its first three characters (the "dt_" prefix)
	/// removed, so "int" matches dt_int and "void" matches dt_void. The list and dictionary forms
	/// are matched by prefix. Anything else, with or without '*', is treated as dt_custom.
	/// </summary>
	public ENUM_DataType evalDataTypeFromString(string inString){
		
		foreach(ENUM_DataType dtype in Enum.GetValues(typeof(ENUM_DataType))){
			if(dtype.ToString().Substring(3,dtype.ToString().Length - 3) == inString){
				return dtype;
			}
		}
		if(stringStartsWith(inString,"List<DT_UNKNOWN>")){
			return ENUM_DataType.dt_list;
		}
		if(stringStartsWith(inString,"Dictionary<string,DT_UNKNOWN>")){
			return ENUM_DataType.dt_dictionary;
		}
		if(inString.Contains("*")){
			return ENUM_DataType.dt_custom;
		}
		return ENUM_DataType.dt_custom;
	}
	
	/// <summary>
	/// inLine is the rest of a declaration after its type keyword, for example "a, b;". The names
	/// are split on ',' and each is added as a private variable of inType. A line without ';' adds
	/// nothing.
	/// </summary>
	public void parseVariable(ENUM_DataType inType, string inLine){		
		string customDataType = string.Empty;
		
		data_Variable newVar;
		if(inType == ENUM_DataType.dt_custom){
			newVar = new data_Variable();
			// For custom types, "Foo *bar;" splits to "Foo " and "bar;". The type keeps its
			// trailing space, and the prefix and '*' are removed so only "bar;" is left to split.
			string[] parse2 = inLine.Split('*');
			if(parse2.Length > 1){
				customDataType = parse2[0];
				inLine = removeFromStartOfLine(parse2[0],inLine);
				inLine = removeFromStartOfLine("*",inLine);
			}
		}
		
		
		// The text before the first ';' holds the names, and anything after it is ignored.
		string[] pieces = inLine.Split(';');
		if(pieces.Length > 1){
			string[] vars = pieces[0].Split(',');			
			foreach(string var in vars){
				
				newVar = new data_Variable();
				string trimmedVar = var.Trim();
				newVar.variableName = trimmedVar;
				if(inType != ENUM_DataType.dt_custom){
					newVar.dataType = inType;
				}else{
					newVar.dataType = ENUM_DataType.dt_custom;
					newVar.customDataTypeName = customDataType;
				}
				if(privateVariables.ContainsKey(newVar.variableName) == false){
					privateVariables.Add(newVar.variableName, newVar);
				}else{
					// Returning here also skips any names that come later in the same comma list.
					Debug.LogError("parsing variable with name that alreayd exists: " + newVar.variableName + " inType: " + inType);
					return;
				}
			}
		}
		
	}

	/// <summary>
	/// The trim applies only to the copy being tested, not to the caller's string.
	/// </summary>
	public bool stringStartsWith(string inString, string inStartsWith){
		inString = inString.Trim();
		if(inString.Length >= inStartsWith.Length && inString.Substring(0,inStartsWith.Length) == inStartsWith){
			return true;
		}
		return false;
	}
	
	// does this "-(type)name..." line declare the method with this very name (not one it is a prefix of)?
	bool isSignatureOf(string inLine, string inMethodName){
		// The \b after the escaped name stops a shorter name from claiming a longer one. "update"
		// does not match "-(void)updatePos:(float)x" because 'P' continues the word, but it does
		// match "-(void)update:(float)t".
		return Regex.IsMatch(inLine, @"^[-+]\([^)]*\)\s*" + Regex.Escape(inMethodName) + @"\b");
	}
	
	/// <summary>
	/// Replacement order matters. Each "Type *" form comes before the bare "Type" form so the
	/// pointer star is consumed with it, and "VECTORDIFFMAG_NOSQUARE" comes before its prefix
	/// "VECTORDIFFMAG". Some pairs double the prefix: "if(maybe)" then "maybe" gives
	/// "if(MathLib.MathLib.maybe)", and "R225" then "R22" gives "MathLib.MathLib.R225".
	/// finalGlobalReplacements collapses these back to a single "MathLib.".
	/// </summary>
	public string doGlobalReplacements(string inString){
		inString = inString.Replace("RenderCam","Camera");
		inString = inString.Replace("@\"","\"");
		inString = inString.Replace("NSString *","string ");
		inString = inString.Replace("NSString","string");
		inString = inString.Replace("#ifdef","#if");
		inString = inString.Replace("NSMutableDictionary *","Dictionary<string,DT_UNKNOWN> ");
		inString = inString.Replace("NSMutableDictionary","Dictionary<string,DT_UNKNOWN>");
		inString = inString.Replace("NSArray *","List<DT_UNKNOWN> ");
		inString = inString.Replace("NSArray","List<DT_UNKNOWN>");
		inString = inString.Replace("NSMutableArray *","List<DT_UNKNOWN> ");
		inString = inString.Replace("NSMutableArray","List<DT_UNKNOWN>");
		inString = inString.Replace("SpriteObject2D *","MGBaseObject ");
		inString = inString.Replace("SpriteObject2D","MGBaseObject");
		inString = inString.Replace("RigidBody2D *","GE_SolidObject2D ");
		inString = inString.Replace("RigidBody2D","GE_SolidObject2D");
		inString = inString.Replace("BaseObject2D *","MGBaseObject ");
		inString = inString.Replace("BaseObject2D","MGBaseObject");
		inString = inString.Replace("Vertex3D","Vector3");
		inString = inString.Replace("Vector3D","Vector3");
		inString = inString.Replace("if(maybe)","if(MathLib.maybe)");	
		inString = inString.Replace("maybe","MathLib.maybe");		
		inString = inString.Replace("MathFunction","MathLib");
		inString = inString.Replace("isEqualToString(","Equals(");
		inString = inString.Replace("addObject","Add");
		inString = inString.Replace("removeAllObjects","Clear");
		inString = inString.Replace("NSLog","Debug.Log");		
		inString = inString.Replace("rnum","Random.value");		
		inString = inString.Replace("rsplit","MathLib.rsplit");		
		inString = inString.Replace("R360","MathLib.R360");		
		inString = inString.Replace("R315","MathLib.R315");		
		inString = inString.Replace("R270","MathLib.R270");		
		inString = inString.Replace("R225","MathLib.R225");		
		inString = inString.Replace("R180","MathLib.R180");		
		inString = inString.Replace("R135","MathLib.R135");		
		inString = inString.Replace("R90","MathLib.R90");		
		inString = inString.Replace("R45","MathLib.R45");		
		inString = inString.Replace("R22","MathLib.R22");		
		inString = inString.Replace("R11","MathLib.R11");		
		inString = inString.Replace("DEGREES_TO_RADIANS","MathLib.degreesToRadians");		
		inString = inString.Replace("RADIANS_TO_DEGREES","MathLib.radiansToDegrees");		
		inString = inString.Replace("MODFLOAT","MathLib.modFloat");		
		inString = inString.Replace("VECTORMAG","MathLib.vecgorMag");		
		inString = inString.Replace("VECTORDIFFMAG_NOSQUARE","MathLib.sqrDist");		
		inString = inString.Replace("VECTORDIFFMAG","MathLib.getDistance");		
		inString = inString.Replace("SHORTESTANGLEDIFF","MathLib.getShortestAngleDiff");		
		inString = inString.Replace("CIRCLEINTERSECT","MathLib.circleWithinCircle");		
		inString = inString.Replace("DOTPROD","MathLib.dotprod");		
		inString = inString.Replace("VECTORRAD","MathLib.vectorRadians");		
		inString = inString.Replace("VECTORDIFFRAD","MathLib.getXYVec3DiffRadians");
		
		
		inString = inString.Replace("vector2d","Vector2");		
		inString = inString.Replace("vector3d","Vector3");		
		inString = inString.Replace("frameRate","framerate");		
		inString = inString.Replace("physicalIntegrity","objLife");		
		inString = inString.Replace("floorf","Mathf.Floor");		
		inString = inString.Replace("fabsf","Mathf.Abs");
		
		
		inString = inString.Replace("NULL","null");		
		inString = inString.Replace("GELevelManager","GE_SubSys_GameMap");
		
		
		//-- These don't exist in Monster Grinder
		inString = inString.Replace("primaryVis = ","visible = ");
		inString = inString.Replace("allowsSolidPassThrough = ","//allowsSolidPassThrough = ");
		
		
		inString = inString.Replace("GELevelManager","GE_SubSys_GameMap");
		
		
		// Removes the pointer star left inside casts and parameter types, so "(Foo *)" becomes
		// "(Foo)".
		inString = inString.Replace(" *)",")");
		
		
		
		// Adds the C# float suffix only to these exact literals, and only when a ';' follows
		// directly.
		inString = inString.Replace("0.5;","0.5f;");
		inString = inString.Replace("0.75;","0.75f;");
		inString = inString.Replace("0.8;","0.8f;");
		inString = inString.Replace("0.1;","0.1f;");
		inString = inString.Replace("0.15;","0.15f;");
		inString = inString.Replace("0.2;","0.2f;");
		inString = inString.Replace("0.25;","0.25f;");
		inString = inString.Replace("0.01;","0.01f;");
		inString = inString.Replace("0.99;","0.99f;");
		
		inString = inString.Replace("0.98;","0.98f;");
		inString = inString.Replace("0.97;","0.97f;");
		inString = inString.Replace("0.96;","0.96f;");
		inString = inString.Replace("0.95;","0.95f;");
		
		
		return inString;
	}
	
	/// <summary>
	/// Replacements run before any matching, so every test below sees C# type names. For example,
	/// "NSString *name;" is checked as "string name;".
	/// </summary>
	public void parseHeader(List<string> inHeader){
		foreach(string line in inHeader){
			string input = line;
			input = input.Trim();
			
			input = doGlobalReplacements(input);
			
			// An "@interface ... {" line opens the variable block on the same line. After that,
			// only a line that is exactly "{" or "}" changes the depth.
			if(input == "{" || (input.StartsWith("@interface") && input.EndsWith("{"))){
				_readingTabLevel++;
			}
			if(input == "}"){
				_readingTabLevel--;
			}
			// does this line contain interface?
			if(input.Contains("@interface")){
				string buildStr = removeFromStartOfLine("@interface",input);
				buildStr = buildStr.Replace("{",string.Empty).Trim();
				// "Foo : Bar" gives className Foo and baseClassName Bar. Without ':' the whole
				// remaining text, untrimmed, becomes the class name.
				string[] pieces = buildStr.Split(':');
				if(pieces.Length > 1){
					className = pieces[0].Trim();
					baseClassName = pieces[1].Trim();
				}else{
					className = buildStr;
				}
			}
			
			// does this line start with //?
			if(stringStartsWith(input, "//")){
				continue;
			}
			if(_readingTabLevel > 0){
				
				bool isDone = false;
				// These are separate ifs, not else-ifs, so a line matching more than one prefix is
				// parsed more than once. isDone only stops the custom-pointer fallback.
				if(stringStartsWith(input, "int ")){
					parseVariable(ENUM_DataType.dt_int,removeFromStartOfLine("int ",input));
					isDone = true;
				}
				if(stringStartsWith(input, "float ")){
					parseVariable(ENUM_DataType.dt_float,removeFromStartOfLine("float ",input));
					isDone = true;
				}
				if(stringStartsWith(input, "bool ")){
					parseVariable(ENUM_DataType.dt_bool,removeFromStartOfLine("bool ",input));
					isDone = true;
				}
				if(stringStartsWith(input, "string ")){
					parseVariable(ENUM_DataType.dt_string,removeFromStartOfLine("string ",input));
					isDone = true;
				}
				if(stringStartsWith(input, "SpriteObject2D ")){
					parseVariable(ENUM_DataType.dt_baseObj,removeFromStartOfLine("SpriteObject2D ",input));
					isDone = true;
				}
				if(stringStartsWith(input, "MGBaseObject ")){
					parseVariable(ENUM_DataType.dt_baseObj,removeFromStartOfLine("MGBaseObject ",input));
					isDone = true;
				}
				if(stringStartsWith(input, "List<DT_UNKNOWN> ")){
					parseVariable(ENUM_DataType.dt_list,removeFromStartOfLine("List<DT_UNKNOWN> ",input));
					isDone = true;
				}
				if(stringStartsWith(input, "Dictionary<string,DT_UNKNOWN> ")){
					parseVariable(ENUM_DataType.dt_dictionary,removeFromStartOfLine("Dictionary<string,DT_UNKNOWN> ",input));
					isDone = true;
				}
				// Any other line inside the block that has a '*' is taken as a pointer of some
				// custom class type.
				if(input.Contains("*") && isDone == false){
					parseVariable(ENUM_DataType.dt_custom,input);
					
				}
			}
			
			
			if(input.Contains("@property")){
				string buildInput = removeFromStartOfLine("@property",input);
				// Splits the original input, not buildInput, and takes the text after the first
				// ')', which drops the attribute list. "@property (nonatomic) int score, lives;"
				// leaves "score" and "lives". Only names already parsed as private variables are
				// moved. publicVariables.Add throws if the name is already there.
				string[] pieces = input.Split(')');
				if(pieces.Length > 1){
					buildInput = pieces[1];
				
				}
				buildInput = removeDataTypeKeywordsFromString(buildInput);
				
				string[] strs = buildInput.Replace(";",string.Empty).Replace(" ",string.Empty).Split(',');
				foreach(string var in strs){
					if(privateVariables.ContainsKey(var)){
						data_Variable tempVal = privateVariables[var];
						privateVariables.Remove(var);
						publicVariables.Add(var,tempVal);
					}
				}
				
			}
			// Method declarations are handled on every header line, whatever the brace depth. "+("
			// marks a static method.
			if(stringStartsWith(input, "-(")){
				string buildStr = removeFromStartOfLine("-(",input);
				parseMethod("public",buildStr,false);
			}
			if(stringStartsWith(input, "+(")){
				string buildStr = removeFromStartOfLine("+(",input);
				parseMethod("public",buildStr,true);
			}
		}
	}

	/// <summary>
	/// Needs the method tables filled by parseHeader. curMethod stays set across lines, so every
	/// body line goes to the most recent method start. tabLevel here is the brace depth inside the
	/// body, and tabOffset nudges the indentation of one line.
	/// </summary>
	public void parseBody(List<string> inBody){
		
		data_Method curMethod = null;
		int tabLevel = 0;	
		int tabOffset = 0;
		foreach(string line in inBody){
			
			bool published = false;
			string input = line;
			input = input.Trim();
			
			// does this line start with //?
			if(stringStartsWith(input, "//")){
				continue;
			}
			// Both tables are searched. If a name matches in both, the static match overwrites
			// curMethod because it runs second.
			if(input.StartsWith("-(") || input.StartsWith("+(")){
				// does this line match with a method we stored?
				foreach(KeyValuePair<string, data_Method> kp in publicMethods){
					data_Method md = kp.Value;
					if(isSignatureOf(input, md.methodName)){
						curMethod = md;
						published = true;
						break;
					}
				}
				foreach(KeyValuePair<string, data_Method> kp in staticMethods){
					data_Method md = kp.Value;
					if(isSignatureOf(input, md.methodName)){
						curMethod = md;
						published = true;
						break;
					}
				}
				
				
				if(published == false){
					
					// Undeclared methods become overrides. The first init is created with no
					// parameters and returns void, the known update signature is renamed Update,
					// and any other is parsed with parseMethod, which also stores it in
					// publicMethods.
					if(input.Contains("-(id)init") && inheritedMethodsTop.ContainsKey("init") == false){
						curMethod = new data_Method();
						inheritedMethodsTop.Add("init",curMethod);
						curMethod.methodName = "init";
						curMethod.overrideInfo = " override";
						curMethod.returnType = ENUM_DataType.dt_void;
					}else if(input.Contains("-(void)update:(float)t")){
						curMethod = new data_Method();
						curMethod.methodName = "Update";
						curMethod.overrideInfo = " override";
						curMethod.returnType = ENUM_DataType.dt_void;
						inheritedMethodsBottom.Add(input, curMethod);
					}else{
						input = removeFromStartOfLine("-(",input);
						curMethod = parseMethod("public",input,false);
						curMethod.overrideInfo = " override";
					}
				}
				// Only the text from the first '{' onward is kept, so the brace on the signature
				// line still counts toward the depth below.
				input = input.Contains("{") ? input.Substring(input.IndexOf('{')) : string.Empty;
			}
			
			// A declared method whose signature line has no '{' adds nothing. Its opening brace
			// arrives on a later line.
			if(published == true && input == string.Empty){
				continue;
			}
			
			// The method's own outer braces (depth 0 to 1 and 1 to 0) are removed so only the
			// inner text is emitted. Inner block braces stay.
			for(int i = 0; i < input.Length; i++){
				if(input[i] == '{'){
					if(tabLevel == 0){
						input = input.Remove(i,1);
					}
					tabLevel++;
					
					// A line that is only an inner "{" gets one less tab, so it lines up with the
					// statement that opened the block.
					if(input.Length == 1){
						tabOffset = -1;
					}
					if(i >= input.Length){
						break;
					}
				}
				if(input[i] == '}'){
					tabLevel--;
					if(tabLevel == 0){
						input = input.Remove(i,1);
						if(i >= input.Length){
							break;
						}
					}
				}
			}
			
			// Only lines inside a method body are converted and stored. A line whose closing brace
			// brings the depth back to 0 is dropped.
			if(tabLevel > 0){
				
				//-- handle global replacements for this line;
				input = doGlobalReplacements(input);
				
				//-- skip lines that start with NSLog
				if(stringStartsWith(input, "NSLog")){
					input = "//" + input;
					continue;
				}
				
				//-- remove memory management related lines with retain
				if(input.Contains(" retain];")){
					continue;				
				}
				
				//-- remove memory management related lines with release
				if(input.Contains(" release];")){
					continue;
				}
				
				
				//-- musicplayer version,  temporarily remove this version
				if(input.Contains("[[MGSoundManager instance]")){
					input = "// TODO: " + input;
					continue;
				}
				
				
				//-- convert object creation lines
				if(input.Contains(" create")){
					input = getObjectCreateLineFromReplacementPattern("[self createCustomMGBaseObject","createCustomSprite<","WithSpriteName:",input,true);					
					input = getObjectCreateLineFromReplacementPattern("[[GE_SubSys_GameMap instance] createObjectWithSpriteName","createSprite","createObjectWithSpriteName:",input,false);
					input = getObjectCreateLineFromReplacementPattern("[self createObjectWithSpriteName","createSprite","createObjectWithSpriteName:",input,false);
					input = getObjectCreateLineFromReplacementPattern("[parentScreen createObjectWithSpriteName","createSprite","createObjectWithSpriteName:",input,false);
					input = getObjectCreateLineFromReplacementPattern("[levelManager createObjectWithSpriteName","createSprite","createObjectWithSpriteName:",input,false);
					input = getObjectCreateLineFromReplacementPattern("[self createUIObjectWithSpriteName","createSprite","createUIObjectWithSpriteName:",input,false);					
				}
				
				
				
				if(stringStartsWith(input, "registerCollisionType")){
					input = "//" + input;
				}
				
				
				// "[obj isKindOfClass:[Foo class]]" is reduced to an "is" test before the general
				// bracket pass runs.
				if(input.Contains("isKindOfClass:[")){
					input = input.Replace("isKindOfClass:[","is ");
					input = input.Replace(" class]",string.Empty);
					input = input.Replace("([","(");
				}
				
				
				
				// Uses a stack of '[' positions, so each ']' closes the most recent '[' and the
				// innermost message is converted first. The result replaces every copy of that
				// bracket text in the line.
				if(input.Contains("[")){
					List<int> indexBegin = new List<int>();
					
					int spacing = 0;
					int curClosingSqBracketBalance = -1;
					
					for(int i = 0; i < input.Length; i++){
						
						if(input[i] == '['){
							
							indexBegin.Add(i);
							curClosingSqBracketBalance++;
							if(spacing == 0){
								spacing = i + 1;
							}
						}
						
						// found the closing bracket
						if(input[i] == ']'){
							
							if(indexBegin.Count > 0){
								int indexB = indexBegin[indexBegin.Count-1];
								if(i > indexB){
									string replaceStr = input.Substring(indexB,(i - indexB)+1);
									input = input.Replace(replaceStr,replaceMethod (replaceStr));
									indexBegin.Remove(indexBegin[indexBegin.Count-1]);
								}
							}
							
							curClosingSqBracketBalance--;
						}
					}
					
				}
				
				// After the bracket pass, "Foo *f = [[Foo alloc] init];" reads "Foo *f =
				// Foo.alloc().init();". The text after '=' becomes " Foo();" behind "= new", and
				// removing " *" gives "Foo f = new Foo();". The autorelease form is handled first
				// because it also contains the shorter pattern.
				if(input.Contains(".alloc().init().autorelease()")){
					string[] pieces = input.Split('=');
					if(pieces.Length > 1){
						string[] spieces = pieces[1].Split('.');
						if(spieces.Length > 1){
							input = pieces[0] + "= new" + pieces[1].Replace(".alloc().init().autorelease()","()");
						}
					}
					
					input = input.Replace(" *"," ");
					
				}
				if(input.Contains(".alloc().init()")){
					string[] pieces = input.Split('=');
					if(pieces.Length > 1){
						string[] spieces = pieces[1].Split('.');
						if(spieces.Length > 1){
							input = pieces[0] + "= new" + pieces[1].Replace(".alloc().init()","()");
						}
					}
					
					input = input.Replace(" *"," ");
				}
				
				// Closes the gap that getObjectCreateLineFromReplacementPattern leaves before the
				// generic argument list, as in "createCustomSprite<Foo >(".
				input = input.Replace(" >(",">(");
				
				
				
				// Any line with " in " is treated as a for-in loop and turned into foreach, with
				// the pointer star removed from the loop variable.
				if(input.Contains(" in ")){
					input = input.Replace("for(","foreach(");
					
					input = input.Replace(" *"," ");
				}
				
				
				if(curMethod != null){
					string bodyLn = string.Empty;
					// Indents one tab deeper than the brace depth, plus tabOffset. tabOffset is
					// reset after each stored line so it affects only one line.
					for(int i = 0; i < tabLevel + 1 + tabOffset; i++){
						bodyLn+="\t";
					}
					
					curMethod.bodyLines.Add(bodyLn + input);
				}
				tabOffset = 0;
			}
			
		}
	}
	
	/// <summary>
	/// Converts one bracketed message send into a call. "[obj doThing:a with:b]" splits on ':' into
	/// "doThing", "a with" and "b]". Only the first word of each argument segment is kept, which
	/// gives "obj.doThing(a,b)". With no ':', the second word is the method name, so "[self
	/// update]" becomes "self.update()" and then "update()". Text without a space is returned as
	/// is, apart from the self. and super. rewrites.
	/// </summary>
	public string replaceMethod(string inMethod){
		
		
		string[] pieces2 = inMethod.Split(' ');
		if(pieces2.Length > 1){
			
			//-- get the name of the object were referring to
			string objName = pieces2[0];
			
			//-- get the method name and use params to get params
			string methodName = pieces2[1];
			
			string[] pieces3 = inMethod.Substring(inMethod.IndexOf(' ') + 1).Split(':');
			if(pieces3.Length > 1){
				methodName = pieces3[0];
			}
			
			
			methodName = methodName.Replace("[",string.Empty);
			methodName = methodName.Replace("]",string.Empty);
			
			objName = objName.Replace("[",string.Empty);
			objName = objName.Replace("]",string.Empty);
			
			List<string> parameters = new List<string>();
			for(int i = 1; i < pieces3.Length; i++){
				string param = pieces3[i];
				string[] createBreaks = param.Split(' ');
				parameters.Add (createBreaks[0]);
				
			}
			
			inMethod = objName + "." + methodName + "(";
			
			int j = 0;
			foreach(string thisParam in parameters){
				string paramStr = thisParam;
				paramStr = paramStr.Replace("[",string.Empty);
				paramStr = paramStr.Replace("]",string.Empty);
				
				if(j > 0){
					inMethod = inMethod + ",";
				}
				inMethod = inMethod + paramStr;
				
				j++;
			}
			
			inMethod = inMethod + ")";
		}
		
		inMethod = inMethod.Replace("self.",string.Empty);
		inMethod = inMethod.Replace("super.","base.");
		
		return inMethod;
	}
	
	/// <summary>
	/// Rewrites a creation call into a generic sprite call and keeps the original tail as a
	/// trailing comment. The type is the text between the pattern and "class]". For example, "[self
	/// createCustomMGBaseObject:[Foo class] WithSpriteName:\"hero\" OnLayer:2]" yields type "Foo "
	/// and sprite "hero". The pattern is replaced by "createCustomSprite&lt;Foo &gt;(\"hero\");",
	/// and the next ");" becomes ");//", which comments out the rest of the line.
	/// </summary>
	public string getObjectCreateLineFromReplacementPattern(string inReplacementPattern, string inNewPattern, string inSpriteRecognition, string inLine, bool useCustomType){
		
		if(inLine.Contains(inReplacementPattern) == false){
			return inLine;
		}
		
		int begin = inLine.IndexOf(inReplacementPattern);
		int end = inLine.IndexOf("class]");
		
		// Returns the line unchanged when "class]" is missing or comes before the end of the
		// pattern.
		if((end - (begin + (inReplacementPattern.Length))) < 0){
			return inLine;
		}
		
		string retString = inLine.Substring((begin + (inReplacementPattern.Length)),(end - (begin + (inReplacementPattern.Length))));
		retString = retString.Replace(":[",string.Empty);
		
		int spriteBegin = inLine.IndexOf(inSpriteRecognition);
		int spriteEnd = inLine.IndexOf(" OnLayer:");
		
		string addedSprite = "unknownSprite";
		// The default name is used when the sprite name or " OnLayer:" cannot be found. An empty
		// inSpriteRecognition selects "customObj" instead.
		if(inSpriteRecognition == string.Empty){
			addedSprite = "customObj";
		}
		if(spriteEnd > -1 && spriteBegin > -1){
			
			spriteBegin = spriteBegin + (inSpriteRecognition.Length);
			
			addedSprite = inLine.Substring(spriteBegin,(spriteEnd - spriteBegin));
			addedSprite = addedSprite.Replace("\"",string.Empty);
			
			if(addedSprite == string.Empty){
				addedSprite = "blankSprite";
			}
			
			if(addedSprite.Contains("stringWithFormat")){
				addedSprite = "TODO -- repairSpriteName";
			}
		}
		
		string customExt = string.Empty;
		if(useCustomType == true){
			customExt = ">";
		}
		
		inLine = inLine.Replace(inReplacementPattern, inNewPattern + retString + customExt + "(\"" + addedSprite + "\");");
		
		// Removes every '*' and '@' in the whole line, not just in the rewritten part.
		inLine = inLine.Replace("*",string.Empty);
		inLine = inLine.Replace("@",string.Empty);
		inLine = inLine.Replace(");",");//");
		
		return inLine;
	}
	
	/// <summary>
	/// Last pass, applied in addLine to each output line. It repeats some body replacements and
	/// collapses the doubled "MathLib." prefixes made earlier. The double-space replace runs once,
	/// so a run of four spaces becomes two, not one.
	/// </summary>
	public string finalGlobalReplacements(string inLine){
		inLine = inLine.Replace("  "," ");
		inLine = inLine.Replace("base.update(t)","base.Update()");
		inLine = inLine.Replace("self = base.initSpriteData(inName);","base.init();");
		inLine = inLine.Replace("return self;",string.Empty);
		inLine = inLine.Replace("createObjectWithSpriteName","createSprite");
		inLine = inLine.Replace("isEqualToString","Equals");
		inLine = inLine.Replace(".count()",".Count()");
		inLine = inLine.Replace("self","this");
		inLine = inLine.Replace("CGO_","GE_");
		inLine = inLine.Replace("MathLib.MathLib.","MathLib.");
		inLine = inLine.Replace("frameRate","framerate");		
		inLine = inLine.Replace(".instance()",".instance");
		inLine = inLine.Replace(".loop =",".loopAnimation =");
		inLine = inLine.Replace("registerCollisionType","//registerCollisionType");
		inLine = inLine.Replace("createCustomMGBaseObject","createObj");
		
		return inLine;
	}
	
	/// <summary>
	/// Each line gets the final replacements and is commented out if it still holds a retain call.
	/// It is then indented with the field tabLevel, which callers set before calling, and appended
	/// with a newline.
	/// </summary>
	public void addLine (string inLine){
		
		inLine = finalGlobalReplacements(inLine);
		
		if(inLine.Contains(".retain();")){
			inLine = "//" + inLine;
		}
		
		
		for(int i = 0; i < tabLevel; i++){
			classString+="\t";
		}
		classString += inLine + "\n";
	}
	public void addLineBreak(){
		
		
		classString += "\n";
	}
}
