/*
 * Drives a level object whose child side pieces fly in during the intro and then wobble and glow.
 * The same object shows a preview plane with the next decal queued by the player whose color
 * matches interactionColor. Start records every child MGBaseObject except itself and _finalGeo as
 * a side. evalIntroPosition animates the sides while intro progress runs from 0 to 1. Update takes
 * over the side positions once that progress reaches 0.95.
 */
using UnityEngine;

public class GE_DecalSelector : GE_BaseLevelObject {

	public MeshRenderer previewPlaneMR;

	public GameObject rotationObj;

	public GameObject decalPreview;

	public float activationBuffer = 0;

	private float _topGlowTimer = 0;

	private float _sinA;

	private float _sinB = 1;

	private float _sinC = 2;

	private Texture _t;

	private System.Collections.Generic.List<MGBaseObject> _sides = new System.Collections.Generic.List<MGBaseObject>();

	private System.Collections.Generic.List<Quaternion> _rotations = new System.Collections.Generic.List<Quaternion>();

	void Start () {
		var children = gameObject.GetComponentsInChildren<MGBaseObject>();
		foreach (MGBaseObject b in children) {
			// Sides are dimmed to half white here and also have their starting rotations stored.
			if (b != this &&  b != _finalGeo) {

				MGMeshUtil.setMeshColor(b, Color.white * 0.5f, false, false);

				_sides.Add(b);				
				_rotations.Add(b.transform.rotation);


			}
		}
	}

	public void SetPlayer(INTERACTION_COLOR color) {

		var c = Color.white;

		switch (color) {
		case INTERACTION_COLOR.red: c = DSColors.Red; break;
		case INTERACTION_COLOR.blue: c = DSColors.Blue; break;
		case INTERACTION_COLOR.yellow: c = DSColors.Yellow; break;
		case INTERACTION_COLOR.green: c = DSColors.Green; break;
		}

	}

	public override void evalIntroPosition(float t)
	{
		if (_finalGeo != null) {
			
			// Progress is (t - delay) / duration, for example t = 3, delay 1, duration 4 gives
			// 0.5. A zero duration yields 0 instead of a division by zero.
			_introP =  t > _introDelay && _introDuration > 0 ? (t - _introDelay) / _introDuration : 0f;
			_introP = Mathf.Clamp(_introP, 0f, 1f);

			foreach (MGBaseObject b in _sides) {
				// Each side starts 50 units out along its own forward axis and closes in as the
				// curve value nears 1.
				b.transform.localPosition = b.transform.forward * (50 * (1f - DSAssets.DSCurves.easeOutLong.Evaluate(_introP)) - 0.01f);

				MGMeshUtil.setMeshColor(b, Color.white * _introP * 0.5f, false, false);
			}
		}
	}

	public override void Update ()
	{
		base.Update ();

		// A zero or negative buffer skips the countdown entirely.
		if (activationBuffer > 0) {
			activationBuffer -= MGTime.deltaTime;

			if (activationBuffer <= 0) {
				SetPlayer(INTERACTION_COLOR.any);
			}
		}

		if (parentRoom !=	null) {

			var player = parentRoom.getPlayerByColor(interactionColor);

			if (player != null) {

				var queuedDecal = player.GetNextDecal();

				// The texture is only reassigned when the queued decal changes. A null decal hides
				// the plane.
				if (queuedDecal != _t) {
					_t = queuedDecal;				
					previewPlaneMR.enabled = true;
					previewPlaneMR.material.SetTexture("_MainTex", _t);
				}

				if (queuedDecal == null || _t == null) previewPlaneMR.enabled = false;

			}
		}

		 _sinA += 0.011f;
		_sinB += 0.007f;
		_sinC += 0.023f;
		
		_topGlowTimer += MGTime.deltaTime; 
		
		int i = 0;
		foreach (MGBaseObject b in _sides) {

			// Each later side runs 5% faster, so side 2 uses timer × 1.1.
			var sum = _topGlowTimer * (1f + i * 0.05f);
		
			
			if (b.transform.forward.y > 0.8) {
				// Upward-facing sides fade in from 0 at sum 1 to full at sum 2, with random
				// flicker.
				var v = Mathf.Clamp(sum - 1f, 0f, 1f);		
				MGMeshUtil.setMeshColor(b, Color.white * (0.5f + Random.value * 0.3f) * v, false, false);		
			}
			
			// Past 0.95, the intro offset is replaced by a jitter of at most 0.0125 per axis, plus
			// up to 0.01 along forward.
			if (_introP >= 0.95f) {
				
				_introP = 1f;
				b.transform.localPosition = new Vector3(Mathf.Sin(sum*1.33f + x*0.25f)* 0.05f, Mathf.Sin (sum*1.2f + y*0.25f) * 0.05f, Mathf.Sin (sum*1.1f + z*0.25f) * 0.05f) * 0.25f;

				b.transform.localPosition += b.transform.forward * Mathf.Sin(sum*1.33f + (x + (y + 100f) + (z + 1000f))*0.25f) *0.01f;
				
				
			}
			
			i++;
			
		}
	}
}
