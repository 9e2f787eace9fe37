using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

public class LibraryTests
{
	[Fact]
	public void XmlAttributesFallBackToDefaults()
	{
		// Missing attributes fall back to a default: the caller's value when one is passed,
		// otherwise -1 for ints and an empty string for strings.
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<room w=\"12.5\" n=\"7\" name=\"lab\"/>");
		XmlNode node = doc.DocumentElement;
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under German culture the comma is the decimal separator, so a culture-dependent parse
		// would misread "12.5". The finally block restores the culture so later tests parse
		// normally.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Assert.Equal(12.5f, MGXML.getFloatAttribute(node, "w")); }
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal(7, MGXML.getIntAttribute(node, "n"));
		Assert.Equal("lab", MGXML.getStringAttribute(node, "name"));
		Assert.Equal(3f, MGXML.getFloatAttribute(node, "h", 3f, true));
		Assert.Equal(-1, MGXML.getIntAttribute(node, "missing", ignoreWarning: true));
		Assert.Equal(string.Empty, MGXML.getStringAttribute(node, "missing", true));
	}

	[Fact]
	public void LocalStorageKeepsValuesPerSlot()
	{
		// Storage files go under DS_DATA_PATH. A fresh temporary directory means no saved slots
		// from earlier runs exist, and Reset plus deleteAll empty memory and disk before the first
		// write.
		Environment.SetEnvironmentVariable("DS_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
		UnityEngine.StandIn.Reset();
		MGLocalStorage.deleteAll();
		MGLocalStorage.setSaveSlot(1);
		MGLocalStorage.setInt("deaths", 4);
		// The key is written as "best:time" but read as "besttime" below. The test expects the
		// colon to be dropped, so both spellings name one entry.
		MGLocalStorage.setFloat("best:time", 12.5f);
		MGLocalStorage.setString("name", "red");
		MGLocalStorage.setSaveSlot(2);
		// Slot 2 shares nothing with slot 1. An unknown int reads as 0, and the float and string
		// getters return the default they are given.
		Assert.Equal(0, MGLocalStorage.getInt("deaths"));
		Assert.Equal(-1f, MGLocalStorage.getFloat("besttime", -1f));
		Assert.Equal("none", MGLocalStorage.getString("name", "none"));
		MGLocalStorage.setInt("deaths", 9);
		MGLocalStorage.setSaveSlot(1);
		Assert.Equal(4, MGLocalStorage.getInt("deaths"));
		Assert.Equal(12.5f, MGLocalStorage.getFloat("besttime"));
		Assert.Equal("red", MGLocalStorage.getString("name"));
		MGLocalStorage.setSaveSlot(2);
		Assert.Equal(9, MGLocalStorage.getInt("deaths"));
		MGLocalStorage.saveAll();
		UnityEngine.StandIn.Reset();
		MGLocalStorage.setSaveSlot(2);
		Assert.Equal(new List<string> { "deaths" }, MGLocalStorage.getIntKeys());
		// The float was only ever set in slot 1, so slot 2's key list has no trace of it after the
		// reload.
		Assert.DoesNotContain("besttime", MGLocalStorage.getFloatKeys());
		Assert.Equal(9, MGLocalStorage.getInt("deaths"));
		// deleteCurrentSlot empties only the selected slot. After saving and reloading, slot 2
		// stays empty while slot 1 still reads 4.
		MGLocalStorage.deleteCurrentSlot();
		Assert.Equal(0, MGLocalStorage.getInt("deaths"));
		MGLocalStorage.saveAll();
		UnityEngine.StandIn.Reset();
		MGLocalStorage.setSaveSlot(2);
		Assert.Equal(0, MGLocalStorage.getInt("deaths"));
		MGLocalStorage.setSaveSlot(1);
		Assert.Equal(4, MGLocalStorage.getInt("deaths"));
	}

	[Fact]
	public void MathAndToolsHelpers()
	{
		UnityEngine.StandIn.Reset();
		// From (1,1) to (4,5): dx 3, dy 4, so the distance is 5.
		Assert.Equal(5f, MathLib.getDistance(1, 1, 4, 5), 4);
		// (2,2) to (2,7) points straight up the y axis, which is a quarter turn.
		Assert.Equal(MathLib.R90, MathLib.getRadians(2, 2, 2, 7), 4);
		// 0.1 and R360 - 0.1 lie 0.1 on either side of zero. The shortest difference wraps across
		// zero to give 0.2 rather than R360 - 0.2.
		Assert.Equal(0.2f, MathLib.getShortestAngleDiff(0.1f, MathLib.R360 - 0.1f), 4);
		Assert.Equal(1.5f, MathLib.modFloat(7.5f, 2), 4);
		// A cubic Bezier at t = 0.5 weights the points 1/8, 3/8, 3/8, 1/8. That gives x = 3/8·4 +
		// 1/8·4 = 2 and y = 3/8·4 + 3/8·4 = 3.
		Vector3 mid = MathLib.CalculateBezierPoint(0.5f, Vector3.zero, new Vector3(0, 4, 0), new Vector3(4, 4, 0), new Vector3(4, 0, 0));
		Assert.True(mid == new Vector3(2, 3, 0));
		// 65.9 s shows as one minute five seconds, with the fraction dropped. 6000 s is 100
		// minutes, but the display is capped at "99:00".
		Assert.Equal("01:05", MGTools.buildFullTimeCodeFromSeconds(65.9f));
		Assert.Equal("99:00", MGTools.buildFullTimeCodeFromSeconds(6000));
		List<string> items = new List<string> { "a", "b", "c" };
		// Each seed is scaled to an index: 0.99·3 floors to 2 ("c") and 0 gives "a". The third
		// call prints "c" again, so the seeds are reused from the start once used up.
		List<float> seeds = new List<float> { 0.99f, 0f };
		Assert.Equal("c", MGTools.getRandomElementFromList(items, seeds));
		Assert.Equal("a", MGTools.getRandomElementFromList(items, seeds));
		Assert.Equal("c", MGTools.getRandomElementFromList(items, seeds));
		Assert.Contains(MGTools.getRandomElementFromList(items), items);
		Assert.Equal(5, MathLib.randomIntFromArray(new[] { 5, 5 }));
		Assert.Equal("LEVEL SELECT SCREEN", MGTools.ToUpperFromCamelCase("levelSelectScreen"));
		Assert.Equal("The Red  Robot", MGTools.ToCapitalCase("the red  robot"));
		Assert.Equal("The Complex", MGTools.ToSpaceSeparatedStringFromCamelCase("theComplex"));
		Assert.Equal("Hello. World", MGTools.ToSentenceCase("hello. world"));
		// The leaf has its own MeshFilter, yet the search returns the root's. So the search begins
		// at the parent, not at the object itself.
		GameObject root = new GameObject("root");
		MeshFilter rootFilter = root.AddComponent<MeshFilter>();
		GameObject mid2 = new GameObject("mid");
		mid2.transform.parent = root.transform;
		GameObject leaf = new GameObject("leaf");
		leaf.transform.parent = mid2.transform;
		leaf.AddComponent<MeshFilter>();
		Assert.Same(rootFilter, MGTools.findComponentInParentHeirarchy<MeshFilter>(leaf));
		// Passing mid as the limit stops the climb before root is reached. Mid has no MeshFilter,
		// so the result is null.
		Assert.Null(MGTools.findComponentInParentHeirarchy<MeshFilter>(leaf, mid2));
		GameObject model = new GameObject("model");
		// The mesh spans 4 on x, 1 on y and 2 on z. Fitting it to 2 gives the asserted scale 0.5
		// (4 · 0.5 = 2).
		model.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-2, 0, -1), new Vector3(2, 1, 1) } };
		model.AddComponent<MeshRenderer>();
		MGTools.Fit3DModelToFrame(model.transform, 2, 10);
		Assert.Equal(0.5f, model.transform.localScale.x, 4);
	}

	[Fact]
	public void AtlasXmlBecomesSpritesOnQuads()
	{
		UnityEngine.StandIn.Reset();
		MGAtlasLoader.clearExistingData();
		// The atlas is declared 64×64 at load. UVs are sprite pixels divided by 64, with v
		// measured down from the top: 1 - y/64.
		Resources.Register("atlas/testAtlasXml", new TextAsset("<TextureAtlas imagePath=\"testAtlas.png\">"
			+ "<SubTexture name=\"icons/robot\" x=\"0\" y=\"0\" width=\"32\" height=\"16\"/>"
			+ "<SubTexture name=\"walk_f0001\" x=\"32\" y=\"0\" width=\"16\" height=\"16\"/>"
			+ "<SubTexture name=\"walk_f0002\" x=\"48\" y=\"0\" width=\"16\" height=\"16\"/>"
			+ "<SubTexture name=\"walk_f0003\" x=\"0\" y=\"16\" width=\"16\" height=\"16\"/>"
			+ "</TextureAtlas>"));
		MGAtlasLoader.loadSheet("atlas/", "testAtlasXml", null, 64, 64);

		// "icons/robot" is found under "robot", so the folder part of a SubTexture name is left
		// out of the lookup key.
		MGSpriteBlueprint robot = MGAtlasLoader.getSpriteNamed("robot");
		Assert.Equal(32, robot.w);
		Assert.Equal(16, robot.h);
		// Corner order is top-left, top-right, bottom-left, bottom-right. The robot covers u 0 to
		// 32/64 = 0.5 and v 1 down to 1 - 16/64 = 0.75.
		Assert.Equal(new[] { new Vector2(0, 1), new Vector2(0.5f, 1), new Vector2(0, 0.75f), new Vector2(0.5f, 0.75f) }, robot.getUVs(0));
		// walk_f0001 to walk_f0003 collapse into one sprite "walk" with three frames, indexed from
		// 0. Frame 1 is walk_f0002 at x 48, so u = 48/64 = 0.75. Frame 2 is walk_f0003, whose
		// bottom edge is at 32 px, so v = 1 - 32/64 = 0.5.
		MGSpriteBlueprint walk = MGAtlasLoader.getSpriteNamed("walk");
		Assert.Equal(3, walk.totalFrames);
		Assert.Equal(0.75f, walk.getUVs(1)[0].x);
		Assert.Equal(0.5f, walk.getUVs(2)[2].y);
		// The material is looked up by the image path without its extension.
		Assert.NotNull(MGAtlasLoader.getAtlasMaterialNamed("testAtlas"));

		MGBaseObject obj = new GameObject("robot").AddComponent<MGBaseObject>();
		obj.initSprite("robot");
		Mesh mesh = obj.GetComponent<MeshFilter>().sharedMesh;
		// The quad is centred on the object in pixel units: 32×16 becomes ±16, ±8. It is drawn as
		// two triangles, six indices.
		Assert.Equal(new[] { new Vector3(-16, 8, 0), new Vector3(16, 8, 0), new Vector3(-16, -8, 0), new Vector3(16, -8, 0) }, mesh.vertices);
		Assert.Equal(6, mesh.triangles.Length);
		Assert.Equal(32f, obj.w);
		Assert.Equal(16f, obj.h);

		MGBaseObject walker = new GameObject("walker").AddComponent<MGBaseObject>();
		walker.initSprite("walk");
		// Changing the frame rewrites the shared mesh's UVs with that frame's blueprint UVs.
		walker.sprite.setCurrentFrame(2);
		Assert.Equal(walk.getUVs(2), walker.GetComponent<MeshFilter>().sharedMesh.uv);
	}

	[Fact]
	public void ColorMeshBuildsAndFadesQuads()
	{
		UnityEngine.StandIn.Reset();
		GameObject go = new GameObject("colorMesh");
		MeshFilter mf = go.AddComponent<MeshFilter>();
		MGColorMesh cm = go.AddComponent<MGColorMesh>();
		cm.initMesh(mf, 4);
		// The quad's x is changed after it is added. The vertices asserted below only reflect that
		// change once optimizeMesh rebuilds the mesh.
		MGQuad quad = cm.addQuad(new Vector3(1, 2, 0), new Vector2(0.5f, 1), Color.red, 0.5f);
		quad.x = 3;
		cm.optimizeMesh();
		Mesh m = mf.sharedMesh;
		Assert.Equal(6, m.triangles.Length);
		Assert.True(m.vertices[0] == new Vector3(3.5f, 3, 0));
		Assert.True(m.vertices[5] == new Vector3(4.5f, 1, 0));
		Assert.Equal(Color.red, m.colors[5]);
		// After one 1/60 s frame the test expects the quad's color to be red scaled by 0.5.
		UnityEngine.StandIn.RunFrame(1 / 60f);
		Assert.Equal(Color.red * 0.5f, m.colors[0]);
		MGMeshUtil.setMeshColor(go, Color.blue, true);
		// The new blue keeps the 0.5 alpha the quad had reached, not blue's own alpha of 1.
		Assert.Equal(new Color(0, 0, 1, 0.5f), mf.mesh.colors[0]);
		UnityEngine.StandIn.RunFrame(1 / 60f);
		UnityEngine.StandIn.RunFrame(1 / 60f);
		// Two more frames finish the fade, and by then the quad's triangles have been removed from
		// the mesh.
		Assert.Empty(m.triangles);
		Assert.Equal(0, UnityEngine.StandIn.exceptionCount);
	}

	[Fact]
	public void CameraFollowsSubjectAndShakes()
	{
		UnityEngine.StandIn.Reset();
		MGBaseObject subject = new GameObject("robot").AddComponent<MGBaseObject>();
		subject.transform.position = new Vector3(100, 40, 0);
		GameObject camGo = new GameObject("cam");
		camGo.AddComponent<Camera>();
		MGCamera cam = camGo.AddComponent<MGCamera>();
		cam.init();
		cam.setCameraSubject(subject);
		// In the first frame the camera covers 15 of the 100 units to the subject's x, starting
		// from 0.
		UnityEngine.StandIn.RunFrame(1 / 60f);
		Assert.Equal(15f, cam.x);
		for (int i = 0; i < 120; i++) UnityEngine.StandIn.RunFrame(1 / 60f);
		Assert.InRange(camGo.transform.position.x, 99f, 100f);
		Assert.InRange(camGo.transform.position.y, 39f, 40f);
		// Shaking moves cam.y more than 5 units from the subject within six frames. 120 further
		// frames let it settle back to within 1 unit.
		cam.shake(20);
		float maxOffset = 0;
		for (int i = 0; i < 6; i++) { UnityEngine.StandIn.RunFrame(1 / 60f); maxOffset = Mathf.Max(maxOffset, Mathf.Abs(cam.y - 40)); }
		Assert.True(maxOffset > 5);
		for (int i = 0; i < 120; i++) UnityEngine.StandIn.RunFrame(1 / 60f);
		Assert.InRange(cam.y, 39f, 40f);
		Assert.Equal(0, UnityEngine.StandIn.exceptionCount);
	}

	[Fact]
	public void AnalyticsHitsReachThePlugin()
	{
		UnityEngine.StandIn.Reset();
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		// Analytics hits are written to the console. Capturing it lets the exact text be checked,
		// and the finally block puts the real writer back.
		Console.SetOut(log);
		try {
			MGAnalytics.trackEvent("level", "death", "circles", 3, new Dictionary<int, string> { { (int)MGAnalytics.DIMENSIONS.LEVEL, "twoPlayer_01" } }, new Dictionary<int, float> { { (int)MGAnalytics.METRICS.DEATHS, 3 } });
			MGAnalytics.trackScreen("ModeSelect", new Dictionary<int, string> { { (int)MGAnalytics.DIMENSIONS.GAMETYPE, "story" } });
			MGAnalytics.trackTiming("room", "clear", "circles", 4200);
		}
		finally { Console.SetOut(old); }
		string text = log.ToString();
		// The number after cd and cm is the enum value cast to int, so the LEVEL dimension is
		// written as cd2 and the DEATHS metric as cm1.
		Assert.Contains("event level/death/circles value=3 cd2=twoPlayer_01 cm1=3", text);
		Assert.Contains("screen ModeSelect cd1=story", text);
		Assert.Contains("timing room/clear/circles interval=4200", text);
	}

	[Fact]
	public void ObjectiveCClassBecomesCSharp()
	{
		UnityEngine.StandIn.Reset();
		ConvertedClass cc = new ConvertedClass();
		// The header gives the class name, a base class, ivars (one of them with two names on one
		// line), a property and method selectors. A method's name is the first part of its
		// selector, and the later parts add parameters.
		cc.parseHeader("#import \"BaseObject2D.h\"\n  @interface Monster : BaseObject2D {\n\tint health, speed;\n\tNSString *label;\n\tGE_Thing *target;\n}\n@property (nonatomic) int health;\n-(void)hitWithDamage:(int)amount;\n-(float)getSpeed;\n-(NSArray *)getSpeeds:(NSMutableDictionary *)table;\n-(void)fireAtAngle:(float)angle speed:(float)speed;\n@end".Split('\n').ToList());
		cc.parseBody("@implementation Monster\n-(void)hitWithDamage:(int)amount\n{\n\thealth = health - amount;\n\t[self flashWithColor:1];\n\t[target release];\n\tNSLog(@\"hit\");\n}\n-(NSArray *)getSpeeds:(NSMutableDictionary *)table {\n\treturn table.allValues;\n}\n-(float)getSpeed {\n\treturn self.speed * 0.5;\n}\n-(void)fireAtAngle:(float)angle speed:(float)speed\n{\n\tif(maybe) angle = DEGREES_TO_RADIANS(RADIANS_TO_DEGREES(angle));\n\tspeed = VECTORMAG(speed, VECTORDIFFMAG_NOSQUARE(0, 0, angle, speed));\n\t[self spawnBulletAt:angle speed:speed];\n}\n-(void)spawnRock{\n\trock = [[GELevelManager instance] createObjectWithSpriteName:@\"rock\" OnLayer:2 ofClass:[Rock class]];\n\trock = [self createObjectWithSpriteName:@\"rock\" OnLayer:2 ofClass:[Rock class]];\n}\n@end".Split('\n').ToList());

		Assert.Equal("Monster", cc.className);
		// The Objective-C base class is mapped to the project's own base type.
		Assert.Equal("MGBaseObject", cc.baseClassName);
		// The @property makes health public, while the ivars speed, label and target stay private.
		// NSString maps to dt_string, and an unknown type keeps its name, with surrounding
		// whitespace, as a custom type.
		Assert.Equal(ENUM_DataType.dt_int, cc.publicVariables["health"].dataType);
		Assert.Equal(ENUM_DataType.dt_int, cc.privateVariables["speed"].dataType);
		Assert.Equal(ENUM_DataType.dt_string, cc.privateVariables["label"].dataType);
		Assert.Equal("GE_Thing", cc.privateVariables["target"].customDataTypeName.Trim());
		Assert.Equal(ENUM_DataType.dt_void, cc.publicMethods["hitWithDamage"].returnType);
		data_Method getSpeed = cc.publicMethods["getSpeed"];
		Assert.Equal(ENUM_DataType.dt_float, getSpeed.returnType);
		Assert.Equal(new[] { "angle dt_float", "speed dt_float" }, cc.publicMethods["fireAtAngle"].methodParameters.Select(p => p.variableName + " " + p.dataType));
		// NSArray maps to dt_list and NSMutableDictionary to dt_dictionary.
		Assert.Equal(ENUM_DataType.dt_list, cc.publicMethods["getSpeeds"].returnType);
		Assert.Equal(ENUM_DataType.dt_dictionary, cc.publicMethods["getSpeeds"].methodParameters[0].dataType);
		List<string> spawnRock = cc.publicMethods["spawnRock"].bodyLines;
		// The singleton-manager call and the call on self convert to the same line.
		Assert.Equal(spawnRock[2], spawnRock[1]);

		// addLine converts each line as it is added. The expected strings show body lines indented
		// by two tabs and the closing brace without indentation. getSpeed opens with an empty line
		// because its brace sits on the signature line.
		foreach (data_Method method in cc.publicMethods.Values) {
			cc.addLine("public " + cc.getStringFromDataType(method.returnType) + " " + method.methodName + "() {");
			foreach (string line in method.bodyLines) cc.addLine(line);
			cc.addLine("}");
		}
		Assert.Contains("public void hitWithDamage() {\n", cc.classString);
		Assert.Contains("\t\tflashWithColor(1);\n", cc.classString);
		Assert.Contains("\t\tDebug.Log(\"hit\");\n", cc.classString);
		// self becomes this, and a bare 0.5 gains the float suffix.
		Assert.Contains("public float getSpeed() {\n\t\t\n\t\treturn this.speed * 0.5f;\n}\n", cc.classString);
		// Release messages are dropped entirely.
		Assert.DoesNotContain("release", cc.classString);
		Assert.Contains("\t\tif(MathLib.maybe) angle = MathLib.degreesToRadians(MathLib.radiansToDegrees(angle));\n", cc.classString);
		Assert.Contains("\t\tspeed = MathLib.vecgorMag(speed, MathLib.sqrDist(0, 0, angle, speed));\n", cc.classString);
		// A multi-part message send becomes one call with its arguments joined by a comma.
		Assert.Contains("\t\tspawnBulletAt(angle,speed);\n", cc.classString);
	}
}
