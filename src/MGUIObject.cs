/*
 * Runs simple tweened UI animation on a game object. Callers queue steps that each blend position,
 * rotation, scale or color from an A value to a B value over a duration, with an optional start
 * delay and curve. Most queue methods lead into the eight-value addAnimationStep. That method
 * fills in any missing start value from the previous step's end value or from the current
 * transform, so consecutive calls chain together. Update advances a shared start-offset clock, and
 * updateAnimation advances every started step, writes the blended values and drops finished steps.
 * The class also provides a sprite factory and a box collider sized from w and h.
 */
using UnityEngine;
using System.Collections.Generic;
public class MGUIObject : MGObjectContainer {
	protected MGUIScreenBase _uiScreen = null;
	/// <summary>
	/// This is the shared clock that each step's startOffset is compared against. Update advances
	/// it, scaled by _animationSpeed, and only removeAnimation resets it. Offsets therefore count
	/// from the first Update or the last removeAnimation, not from when a step is added.
	/// </summary>
	float _animatinTime = 0;
	List<UIAnimationStep> _animationSteps = null;
	/// <summary>
	/// These are the end values of the most recently queued step, used as start values for the next
	/// one.
	/// </summary>
	Vector3? _lastAnimationStepPosition = null;
	Quaternion? _lastAnimationStepRotation = null;
	Vector3? _lastAnimationStepScale = null;
	Color? _lastAnimationStepColor = null;
	float _animationDurationStack = 0.0f;

	/// <summary>
	/// This scales only the start-offset clock. Step progress in updateAnimation uses unscaled
	/// MGTime.deltaTimeUI.
	/// </summary>
	float _animationSpeed = 1.0f;
	/// <summary>
	/// fadeUp applies this fully transparent color at once, so the object stays hidden until its
	/// fade step starts.
	/// </summary>
	static Color _transparentColor = new Color( 0, 0, 0, 0.0f );

	/// <summary>
	/// Steps still waiting for their offset count as active. Finished steps are removed, so this
	/// turns false once every step completes.
	/// </summary>
	public bool hasActiveAnimations { get { return ( this._animationSteps != null && this._animationSteps.Count > 0); } }
	/// <summary>
	/// Returns white when no color has been stored yet.
	/// </summary>
	public Color currentColor { get { return ( _currentColor != null ? _currentColor.Value : Color.white); } }

	public void setParentUIScreen( MGUIScreenBase uiScreen ) {
		this._uiScreen = uiScreen;
	}

	/// <summary>
	/// FadeUp with a basic alpha 0 to 1 linear fadein.
	/// </summary>
	/// <param name="targetColor">Target color.</param>
	/// <param name="inDuration">duration in seconds.</param>
	/// <param name="inOffset">In offset.</param>
	/// <param name="inCurve">Curve Animation Curve.</param>
	public virtual void fadeUp( Color targetColor, float inDuration, float? inOffset = null, AnimationCurve inCurve = null ) { 

		if ( this._animationSteps == null ) this._animationSteps = new List<UIAnimationStep>();

		var animationStep = new UIAnimationStep();

		// The start color is the target with alpha 0, so the fade changes only alpha.
		var fadeinColor = targetColor;
		fadeinColor.a = 0;
		
		animationStep.colorA = fadeinColor;
		animationStep.colorB = targetColor;
		animationStep.duration = inDuration;
		animationStep.startOffset =  inOffset != null ?  inOffset.Value : 0f;
		
		// Unlike addAnimationStep, this path neither runs updateAnimation nor touches the
		// position, rotation or scale chain.
		this._animationSteps.Add(animationStep);
		this.setColor( _transparentColor );
		// A following color step then starts from the faded-in color instead of white.
		this._lastAnimationStepColor = targetColor;
		this._animationDurationStack += inDuration;	
	}

	public virtual UIAnimationStep addAnimationStep( Vector3? inPostion,
	                                                 float inDuration,
	                                                 float? inOffset = null, 
	                                                 AnimationCurve inCurve = null ) {
		// Moves to inPostion, starting from the chained end position or the current localPosition.
		return this.addAnimationStep( null, inPostion,
		                              null, null,
		                              null, null,
		                              null, null,
		                              inDuration, inOffset, inCurve );
	}

	public virtual UIAnimationStep addAnimationStep( Vector3? inPostionA,
	                                                 Vector3? inPostionB,
	                                                 float inDuration,
	                                                 float? inOffset = null,
	                                                 AnimationCurve inCurve = null ) {
		return this.addAnimationStep( inPostionA, inPostionB,
		                              null, null,
		                              null, null,
		                              null, null,
		                              inDuration, inOffset, inCurve );
	}

	public virtual UIAnimationStep addPositionOffsetAnimation( Vector3? inPositionOffset,
	                                                           float inDuration,
	                                                           float? inOffset = null,
	                                                           AnimationCurve inCurve = null) {

		// Animates from the current position plus the offset back to the current position. For
		// example, at (0,0,0) with offset (0,-100,0) it slides from (0,-100,0) to (0,0,0). A null
		// offset makes the start fall back to the chain or the current position.
		return this.addAnimationStep( (inPositionOffset != null ? this.transform.localPosition + inPositionOffset.Value : default(Vector3?)), this.transform.localPosition,
		                              null, null,
		                              null, null,
		                              null, null,
		                              inDuration, inOffset, inCurve );		
	}

	public virtual UIAnimationStep addPositionOffsetAnimation( Vector3? inPositionOffset,
	                                                           float inDuration,
	                                                           AnimationCurve inCurve = null) {
		
		// Performs the same slide as the overload above, but never sets a start offset, so the
		// step keeps its default.
		return this.addAnimationStep( (inPositionOffset != null ? this.transform.localPosition + inPositionOffset.Value : default(Vector3?)), this.transform.localPosition,
		                              null, null,
		                              null, null,
		                              null, null,
		                              inDuration, null, inCurve );		
	}

	public virtual UIAnimationStep addScaleAnimation( Vector3 scaleChange,
	                                                  float inDuration,
	                                                  float? inOffset = null,
	                                                  AnimationCurve inCurve = null) {
		// scaleChange is the starting scale, not a delta: the step goes from it to the current
		// localScale. For example, (0,0,0) with a current scale of (1,1,1) grows the object from
		// nothing.
		return this.addAnimationStep( null, null,
		                              null, null,
		                              scaleChange, this.transform.localScale,
		                              null, null,
		                              inDuration, inOffset, inCurve);
	}

	public virtual UIAnimationStep addAnimationStep( Quaternion? inRotation,
	                                                 float inDuration,
	                                                 float? inOffset = null,
	                                                 AnimationCurve inCurve = null ) {

		// Rotates to inRotation. Without a chained rotation, the start is transform.rotation, the
		// world rotation, not localRotation.
		return this.addAnimationStep( null, null,
		                              null, inRotation,
		                              null, null,
		                              null, null,
		                              inDuration, inOffset,  inCurve);
	}

	public virtual UIAnimationStep addAnimationStep( Color? inColor,
	                                                 float inDuration,
	                                                 float? inOffset = null, 
	                                                 AnimationCurve inCurve = null ) {

		// Blends to inColor. Without a chained color the start is white, not the object's current
		// color.
		return this.addAnimationStep( null, null,
		                              null, null,
		                              null, null,
		                              null, inColor,
		                              inDuration, inOffset, inCurve );
	}

	public virtual UIAnimationStep addAnimationStep( Vector3? inPostion, Quaternion? inRotation, Color? inColor,
	                                                 float inDuration,
	                                                 float? inOffset = null,
	                                                 AnimationCurve inCurve = null ) {
		// Sets position, rotation and color targets together; this step does not animate scale.
		return this.addAnimationStep( null, inPostion,
		                              null, inRotation,
		                              null, null,
		                              null, inColor,
		                              inDuration, inOffset, inCurve);
	}

	public virtual UIAnimationStep addAnimationStep( Vector3? inPostionA, Vector3? inPostionB,
	                                                 Quaternion? inRotationA, Quaternion? inRotationB,
	                                                 Vector3? inScaleA, Vector3? inScaleB,
	                                                 Color? inColorA, Color? inColorB,
	                                                 float inDuration,
	                                                 float? inOffset = null,
	                                                 AnimationCurve inCurve = null) {
		
		
		if ( this._animationSteps == null ) this._animationSteps = new List<UIAnimationStep>();
		
		var animationStep = new UIAnimationStep();

		// Each missing start value comes from the previous step's end value, otherwise from the
		// transform, so chained calls continue where the last step stopped. Color has no transform
		// source and falls back to white.
		if ( inPostionA != null ) animationStep.positionA = inPostionA;
		else animationStep.positionA = this._lastAnimationStepPosition != null ? this._lastAnimationStepPosition : this.transform.localPosition;

		// A missing end value leaves that channel untouched, because updateAnimation applies a
		// channel only when both ends are set.
		if( inPostionB != null ) animationStep.positionB = inPostionB;

		if( inRotationA != null ) animationStep.rotationA = inRotationA;
		else animationStep.rotationA = this._lastAnimationStepRotation != null ? _lastAnimationStepRotation : this.transform.rotation;
		
		if( inRotationB != null ) animationStep.rotationB = inRotationB;


		if( inScaleA != null ) animationStep.scaleA = inScaleA;
		else animationStep.scaleA = this._lastAnimationStepScale != null ? this._lastAnimationStepScale : this.transform.localScale;

		if ( inScaleB != null )	animationStep.scaleB = inScaleB;

		if( inColorA != null ) animationStep.colorA = inColorA;
		else animationStep.colorA = this._lastAnimationStepColor != null ? this._lastAnimationStepColor : Color.white;

		if( inColorB != null ) animationStep.colorB = inColorB;

		if( inOffset != null ) animationStep.startOffset = inOffset.Value;

		animationStep.duration = inDuration;
		animationStep.curve = inCurve;
		
		this._animationSteps.Add(animationStep);
		
		this._animationDurationStack += inDuration;
		
		// The chain stores the raw B arguments, nulls included. A step that does not animate a
		// channel therefore resets that channel's next start to the transform or to white.
		this._lastAnimationStepPosition = inPostionB;
		this._lastAnimationStepRotation = inRotationB;
		this._lastAnimationStepColor    = inColorB;
		this._lastAnimationStepScale    = inScaleB;

		// Runs one pass immediately. A step that can already start is applied and advanced by one
		// MGTime.deltaTimeUI in the same call that adds it.
		this.updateAnimation();

		return animationStep;
	}

	public void removeAnimation() {		
		if ( this._animationSteps != null && this._animationSteps.Count > 0) {
			this._animationSteps.Clear();
		}
		// With the clock and chain reset, new offsets count from zero and new steps start from the
		// transform. The transform itself keeps whatever values the removed steps last wrote.
		this._animatinTime = 0;
		this._lastAnimationStepPosition = null;
		this._lastAnimationStepRotation = null;
		this._lastAnimationStepScale = null;
		this._lastAnimationStepColor = null;
	}

	/// <summary>
	/// quickhand for creating an ui sprite
	/// </summary>
	/// <param name="inName">In name.</param>
	public override MGBaseObject createSprite( string inName ) {		
		// Delegates to the generic factory with MGUIObject as the type, so created sprites get
		// these animation methods.
		return createSprite<MGUIObject>( inName );
	}

	/// <summary>
	/// Adds the custom box collider.
	/// </summary>
	/// <returns>The custom box collider.</returns>
	public virtual BoxCollider addCustomBoxCollider() {
		var bc = GetComponent<BoxCollider>();
		// Only a newly added collider is sized here; an existing one keeps its size until
		// ResetColliderSize is called.
		if ( bc == null ) {
			bc = gameObject.AddComponent<BoxCollider>();
			this.ResetColliderSize ();
		}
		return bc;
	}

	public virtual void ResetColliderSize() {
		var bc = GetComponent<BoxCollider>();
		// Copies w and h into the collider's x and y size and keeps z. Does nothing when there is
		// no BoxCollider.
		if ( bc != null ) {
			var colliderSize = bc.size;
			colliderSize.x = w;
			colliderSize.y = h;
			bc.size =  colliderSize;
		}
	}

    /// <summary>
    /// Advances the running animation steps and applies their color, position, rotation and scale.
    /// </summary>
	private void updateAnimation() {
		
		// Clamps the clock to zero if it is negative, which only a negative _animationSpeed could
		// cause.
		if ( this._animatinTime < 0 )
			this._animatinTime = 0;

		foreach(UIAnimationStep animationStep in this._animationSteps) {

			// A step runs once the shared clock reaches its startOffset, and until its own
			// currentTime reaches its duration. Steps are applied in list order, so a later active
			// step overwrites an earlier step's channel in the same frame.
			if ( this._animatinTime >= animationStep.startOffset && animationStep.currentTime < animationStep.duration ) {
					
				// Step progress uses unscaled UI delta time, independent of _animationSpeed.
				animationStep.currentTime += MGTime.deltaTimeUI;

				// This is normalized progress. For example, duration 0.5 and currentTime 0.25 give
				// 0.5, and a fadeUp to alpha 1 then shows alpha 0.5.
				var animationCurrentAmount = Mathf.Clamp( animationStep.currentTime / animationStep.duration, 0, 1 );
					
				// A curve can remap progress outside 0..1, which overshoots color, position and
				// scale. Quaternion.Lerp clamps its factor, so rotation cannot overshoot.
				if ( animationStep.curve != null )
					animationCurrentAmount = animationStep.curve.Evaluate( animationCurrentAmount );
					
				if ( animationStep.colorA != null && animationStep.colorB != null)
					this.setColor( animationStep.colorA.Value + ( animationStep.colorB.Value - animationStep.colorA.Value ) * animationCurrentAmount );
					
				if ( animationStep.positionA != null && animationStep.positionB != null )
					this.transform.localPosition = animationStep.positionA.Value + ( animationStep.positionB.Value - animationStep.positionA.Value )  * animationCurrentAmount;
					
				if ( animationStep.rotationA != null && animationStep.rotationB != null )
					this.transform.rotation = Quaternion.Lerp( animationStep.rotationA.Value, animationStep.rotationB.Value, animationCurrentAmount );
					
				if ( animationStep.scaleA != null && animationStep.scaleB != null )
					this.transform.localScale = animationStep.scaleA.Value + ( animationStep.scaleB.Value - animationStep.scaleA.Value ) * animationCurrentAmount;
					
			} 

		} 
		// Finished steps are removed after the loop, because changing the list inside foreach
		// would throw.
		this._animationSteps.RemoveAll(animationStep => animationStep.currentTime >= animationStep.duration);

	}

	public override void Update () {
		base.Update ();

		if( this._animationSteps != null ) {
			// The clock starts advancing once a step has been queued. The list then stays
			// non-null, so the clock keeps running even while the list is empty.
			this._animatinTime += MGTime.deltaTimeUI * this._animationSpeed;
			this.updateAnimation();
		}
	}
}
