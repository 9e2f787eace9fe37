/*
 * Static helpers for random picks, plane angles and distances, cubic Bézier points and fixed
 * radian constants. They keep no state of their own beyond Unity's global random generator.
 */
using UnityEngine;

public class MathLib {
/// <summary>
/// True with probability about one half, since Random.value lies in [0,1].
/// </summary>
static public bool maybe { get { return Random.value > .5f;}} 
static public float rsplit { get { return Random.value - .5f;}} 
	static public float modFloat(float inFloat, int inMod) {
		// Scales by 1000 and truncates to int before the remainder, so only three decimals
		// survive. modFloat(7.25f, 3) is 7250 % 3000 = 1250, giving 1.25. Negative input keeps its
		// sign, so -7.25 gives -1.25.
		return (int)(inFloat*1000) % (inMod*1000) / (float)1000;
	}

	static public int randomIntFromArray(int[] inArray) {
		// Random.value can be exactly 1, so the .0001 offset keeps the floor below Length: with 4
		// entries the largest index is floor(3.9999) = 3. The array must not be empty.
		var thisVal = Random.value * (inArray.Length-.0001f);
		return inArray[(int)Mathf.Floor(thisVal)];
	}

	static public float vecgorMag(float x, float y) {
		return Mathf.Sqrt(x*x + y*y);
	}
	
	//used for nav
	static public float dotprodVec( Vector2 a, Vector2 b) {
		return a.x*b.x + a.y*b.y;
	}

	static public float dotprodXZVec3( Vector3 a, Vector3 b) {
		return a.x*b.x + a.z*b.z;
	}

	/// <summary>
	/// Tests overlap, not containment: it is true when the centre distance is below the sum of the
	/// radii, compared squared to skip a square root. Centres (0,0) and (3,4) with radii 2 and 3
	/// give 25 &lt; 25, which is false, so touching circles do not count.
	/// </summary>
	static public bool circleWithinCircle(float c1x, float c1y, float c1r, float c2x, float c2y, float c2r) {
		float dx = c1x-c2x;
		float dy = c1y-c2y;
		float rx = c1r + c2r;

		return dx * dx + dy * dy < rx * rx;
	}

	// returns something like the projection of A on B
	static public float dotprod(float ax, float ay, float bx, float by) {
		return ax*bx + ay*by;
	}

	static public float getXZVec3DiffRadians(Vector3 source, Vector3 target) {
		return Mathf.Atan2((target.z - source.z) , (target.x - source.x) );
	}

	static public float getXYVec3DiffRadians(Vector3 source, Vector3 target) {
		return Mathf.Atan2( (target.y - source.y) , (target.x - source.x) );
	}

	static public float getRadians(float inSourceX, float inSourceY, float inTargetX, float inTargetY) {
		return Mathf.Atan2( (inTargetY - inSourceY) , (inTargetX - inSourceX) );
	}

	static public Vector2 radiansToVector(float inRadians, float inVelocity) {

		var vecX = inVelocity * Mathf.Cos(inRadians);
		var vecY = inVelocity * Mathf.Sin(inRadians);

		return new Vector2(vecX, vecY);
	}

	static public Vector3 radiansToXZVector3(float inRadians, float inLength) {
		return new Vector3(inLength*Mathf.Cos(inRadians), 0, inLength*Mathf.Sin(inRadians));
    }

    static public Vector3 radiansToXYVector3(float inRadians, float inLength) {
		return new Vector3(inLength*Mathf.Cos(inRadians), inLength*Mathf.Sin(inRadians), 0);
    }

	// returns the radian difference from one angle to another
	static public float getShortestAngleDiff(float a1, float a2) {
		// Atan2 of the sine and cosine wraps a1-a2 into (-π, π]. For a1 = 0.1 and a2 = 2π-0.1 the
		// raw difference is about -6.08, but the result is about 0.2.
		return Mathf.Atan2(Mathf.Sin(a1-a2), Mathf.Cos(a1-a2));
	}

	//p0,p1,p2,p3 are the control points
	static public Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3){
		float u = 1-t;
		float tt = t*t;
		float uu = u*u;
		float uuu = uu * u;
		float ttt = tt * t;
		
		Vector3 p  = uuu * p0; //first term
		p += 3 * uu * t * p1; //second term
		p += 3 * u * tt * p2; //third term
		p += ttt * p3; //fourth term
		
		return p;
	}

	/// <summary>
	/// Each constant is named by its degrees and holds radians; R22 and R11 are 22.5° and 11.25°.
	/// </summary>
	static public float R360 = Mathf.PI*2;
	static public float R315 = Mathf.PI*1.75f;
	static public float R270 = Mathf.PI*1.5f;
	static public float R225 = Mathf.PI*1.25f;
	static public float R180 = Mathf.PI;
	static public float R135 = Mathf.PI*.75f;
	static public float R90 = Mathf.PI*.5f;
	static public float R45 = Mathf.PI*.25f;
	static public float R22 = Mathf.PI*.125f;
	static public float R11 = Mathf.PI*.0625f;

	static public float getDistance(float inSourceX, float inSourceY, float inTargetX, float inTargetY) {
		return  Mathf.Sqrt( Mathf.Abs(inSourceX-inTargetX) * Mathf.Abs(inSourceX-inTargetX) +  Mathf.Abs(inSourceY-inTargetY) * Mathf.Abs(inSourceY-inTargetY)); 
	}

	static public float sqrDist(float inSourceX, float inSourceY, float inTargetX, float inTargetY) {
		return  Mathf.Abs(inSourceX-inTargetX) * Mathf.Abs(inSourceX-inTargetX) +  Mathf.Abs(inSourceY-inTargetY) * Mathf.Abs(inSourceY-inTargetY); 
	}

	static public float degreesToRadians(float inDegrees) {
		return inDegrees * (Mathf.PI/180);
	}

	static public float radiansToDegrees(float inRadians) {
		return inRadians * (180/Mathf.PI);
	}

	static public float getMagnitude(int inX, int inY) {
		return Mathf.Sqrt( Mathf.Abs(inX) * Mathf.Abs(inX) +  Mathf.Abs(inY) * Mathf.Abs(inY)); 
	}

	static public float vectorRadians(float x, float y) {
		return Mathf.Atan2(y, x);
	}

	static public float sqr2 = 1.414214f;

}
