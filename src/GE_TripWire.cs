/*
 * A beam from rayExit toward rayReceiver that triggers its color in the room on every frame that
 * something other than the receiver blocks it. roomLink hides the placeholder ray and exit mesh,
 * creates a two-point LineRenderer and builds the emitter model. Update turns the model toward the
 * receiver, raycasts along the beam and draws it up to the hit point.
 */
using UnityEngine;

public class GE_TripWire : GE_BaseLevelObject 
{
	public bool limitToHorizontal = true;
	public bool ModelIsVisible = true;
	public GameObject visibleRay;
	public GameObject rayExit;
	public GameObject rayReceiver;
	private MeshRenderer[] rayArray;
	/// <summary>
	/// Makes the trip sound play only once per interruption. It resets once the beam reaches the
	/// receiver again.
	/// </summary>
	private bool tripped;

	private LineRenderer _lr;
	private GE_TripWireModel _model;

	/// <summary>
	/// The object that last blocked the beam. A new blocker pops the flare.
	/// </summary>
	private GameObject _hitObj;

	public override void roomLink()
	{
		base.roomLink();
		visibleRay.SetActive(false);

		MeshRenderer mr = rayExit.GetComponent<MeshRenderer>();

		if (mr != null)
			mr.enabled = false;

		_lr = gameObject.AddComponent<LineRenderer>();

		_lr.sharedMaterial = DSAssets.Materials.particleBeamMaterialTrip;
		_lr.SetVertexCount(2);
		_lr.SetWidth(0.15f, 0.15f);

		Color beamColor = colorRef;
		// A green beam's color is pushed 30% of the way toward pure green.
		if (interactionColor == INTERACTION_COLOR.green)
			beamColor += (Color.green - beamColor) * 0.3f;

		_lr.SetColors(beamColor, beamColor);

		_lr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		_lr.receiveShadows = false;
		_lr.enabled = false;
		clearMeshOnDestruct = true;
		 _model = (parentRoom.createObj<GE_TripWireModel>(DSAssets.LevelObjectPrefabs.tripWireEmitterModel));
		_model.gameObject.layer = LayerMask.NameToLayer("rayBlocker");
		_model.transform.parent = transform;
		_model.transform.rotation = transform.rotation;
		_model.LPZ();
		_finalGeoLocalPosition = _model.transform.localPosition;
		_model.hitFlareParent.gameObject.SetActive(false);
		_model.hitFlare.setColor(colorRef);
		_finalGeo = _model;

		_finalGeo.transform.LookAt(rayReceiver.transform);

		if (!ModelIsVisible)
		{
			MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer mr1 in mrs)
				mr1.enabled = false;
		}
	}

	void OnDrawGizmos()
	{
		if (rayExit != null && rayReceiver != null)
		{
			Gizmos.color = colorRef;
			Vector3 target = rayReceiver.transform.position;
			if (limitToHorizontal)
				target.y = rayExit.transform.position.y;

			Gizmos.DrawLine(rayExit.transform.position, target);
		}
	}

	public override void Update()
	{
		base.Update();

		if (_finalGeo != null)
		{
			Vector3 target = rayReceiver.transform.position;
			// The model only turns in the horizontal plane.
			target.y = transform.position.y;
			_finalGeo.transform.LookAt(target);
		}

		Vector3 tar = rayReceiver.transform.position;
		// With limitToHorizontal set, the beam stays level at the exit's height.
		if (limitToHorizontal)
			tar.y = rayExit.transform.position.y;

		Ray ray = new Ray(rayExit.transform.position, (tar - rayExit.transform.position).normalized);
        RaycastHit hit;

        LayerMask mask  = LayerMask.GetMask(new string[] { "rayBlocker", "player", "playerRed", "playerBlue", "playerYellow", "playerGreen", "solid"});
       
        if (Physics.Raycast(ray, out hit, 10000f, mask))
        {
			tar = hit.point;
            // A hit on the receiver or on a direct child of it counts as a clear beam. Any other
            // hit sends the trigger on every frame it lasts.
            if (hit.collider.gameObject != rayReceiver && hit.collider.transform.parent.gameObject != rayReceiver)
            {
                parentRoom.triggerByColor(interactionColor);

                if (tripped == false)
				{
                    MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.tripWire, -1, 1f + Random.value * 0.1f);
                    tripped = true;

                    if (_hitObj != hit.collider.gameObject)
                    {
                        _hitObj = hit.collider.gameObject;
                        // A new blocking object sets the flare scale to 10, and the easing at the
                        // end of Update shrinks it back.
                        _model.hitFlareParent.transform.localScale = Vector3.one * 10f;
                    }
                }
            }
			else
			{
				tripped = false;
				_hitObj = null;
			}
        }

        if (_lr != null)
        {
            // The beam is drawn only once the intro is above 0.95, or when there is no intro
            // delay. This method never disables it again.
            if (_introP > 0.95f || _introDelay == 0)
            {
                _lr.enabled = true;
                _model.hitFlareParent.transform.position = tar;
                _model.hitFlareParent.gameObject.SetActive(true);
                float w = (0.12f) + Random.value * 0.1f;
                _lr.SetWidth(w,w);
                _lr.SetPosition(0, rayExit.transform.position);
                _lr.SetPosition(1, tar);
            }
        }

		// Scales the flare 17% of the way toward 3 each frame. A scale of 10 becomes 10 - 0.17 × 7
		// = 8.81.
		_model.hitFlareParent.transform.localScale += (Vector3.one * 3 - _model.hitFlareParent.transform.localScale) * 0.17f;
	}
}
