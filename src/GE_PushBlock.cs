/*
 * Turns a placed box into a physics push block. roomLink hides its meshes, chooses a one-way or
 * two-way model from the rigidbody's constraints, and sets its mass. Start records the spawn
 * position. Each Update can do several things: boost a player found below, carry the block along
 * with the level object it rests on, and play the push sound once it is far from spawn. It also
 * respawns the block with two effects after it falls below the threshold, and applies torque that
 * pulls its yaw back toward zero.
 */
using UnityEngine;

public class GE_PushBlock : GE_BaseLevelObject {
	public float yAxisRespawnThreshhold = -4.0f;
	private Vector3 _spawnPosition;
	private Rigidbody _rb;
	public bool autoSetMassToEngineDefault = true;

	/// <summary>
	/// This is the level object found under the block by the last ground raycast.
	/// _lastDownwardHitObjectPosition holds that object's position from the previous frame, so the
	/// two together give its movement per frame.
	/// </summary>
	private GE_BaseLevelObject _downwardHitObject;
	private Vector3 _lastDownwardHitObjectPosition;

	public bool expandedRadialBumper;
	public bool inheritVelocityFromMovingTile;
	public bool unencumberPlayersUnderneith;

	void Start () {
		_spawnPosition = transform.position;
		GridSnap gs = gameObject.GetComponent<GridSnap>();
		if(gs!=null) { gs.enabled = false; }
	}

	public override void roomLink() {
		// mr, binary direction
		base.roomLink();

		MeshRenderer[] mr = base.gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer i in mr) { i.enabled = false; }

		bool isOneWay = true;
		_rb = base.gameObject.GetComponentInChildren<Rigidbody>();
		if(_rb!=null) {
			// A constraint of exactly FreezeRotation (X, Y and Z) marks the block as one-way. In
			// that case it is relaxed to X and Z only, which leaves yaw free for the torque at the
			// end of Update. Any other constraint value selects the two-way model.
			if(_rb.constraints!=RigidbodyConstraints.FreezeRotation) {
				isOneWay = false;
			} else {
				_rb.constraints = RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationZ;
			}
			if(autoSetMassToEngineDefault) {
				_rb.mass = 0.75f;
			}
		}

		_finalGeo = createObj( isOneWay ? DSAssets.LevelObjectPrefabs.pushBlock : DSAssets.LevelObjectPrefabs.pushBlock2Way );
		_finalGeo.LPZ();
		_finalGeo.transform.localRotation = Quaternion.identity;

		if(expandedRadialBumper) {
			SphereCollider sphereCollider = base.gameObject.GetComponent<SphereCollider>();
			if(sphereCollider!=null) {
				sphereCollider.radius = 0.55f;
			}
		}
	}

	private void checkPlayerUnderPushBlock(Vector3 inPos) {
		// cast

		Ray ray = new Ray( inPos + new Vector3(0.0f, 1.00f, 0.0f), Vector3.down);
		RaycastHit hit;
		string[] mls = new string[4];
			mls[0] = "playerRed";
			mls[1] = "playerBlue";
			mls[2] = "playerYellow";
			mls[3] = "playerGreen";
		LayerMask mask = LayerMask.GetMask( mls );
		if(Physics.Raycast(ray, out hit, 25.0f, mask)) {
			GE_PlayerBase player = MGTools.findComponentInParentHeirarchy<GE_PlayerBase>(hit.collider.gameObject, GE_Engine.instance.currentRoom.gameObject);
			if(player!=null) {
				player.boostHoverStrength();
			}
		}
	}

	private void checkGroundCollision(Vector3 inPos) {
		// The previous hit is kept so the position baseline is only reset when the object
		// underneath changes. As a result, the first frame on a new object yields a zero delta
		// instead of a jump.
		GE_BaseLevelObject lastHitObject = _downwardHitObject;
		_downwardHitObject = null;
		Ray ray = new Ray( inPos + new Vector3(0.0f, 1.00f, 0.0f), Vector3.down);
		RaycastHit hit;
		string[] mls = new string[5];
			mls[0] = "solid";
			mls[1] = "redOnly";
			mls[2] = "blueOnly";
			mls[3] = "greenOnly";
			mls[4] = "yellowOnly";
		LayerMask mask = LayerMask.GetMask( mls );
		if(Physics.Raycast(ray, out hit, 25.0f, mask)) {
			GE_BaseLevelObject findComponent = hit.collider.gameObject.GetComponent<GE_BaseLevelObject>();
			if(findComponent==null) {
				// If the collider itself has no GE_BaseLevelObject, its parent is checked next.
				findComponent = hit.collider.gameObject.transform.parent.GetComponent<GE_BaseLevelObject>();
			}
			if(findComponent!=null) {
				_downwardHitObject = findComponent;

				if(lastHitObject != _downwardHitObject) {
					_lastDownwardHitObjectPosition = _downwardHitObject.transform.transform.position;
				}
			}
		}
	}

	private float _respawnTimer;
	private GE_PushBlockRespawnFX _fxA;
	private GE_PushBlockRespawnFX _fxB;
	private bool _respawning;

	public override void Update() {
		base.Update();

		if(unencumberPlayersUnderneith && _rb!=null) {
			checkPlayerUnderPushBlock(this.transform.position);
		}

		if(inheritVelocityFromMovingTile && _rb!=null) {
			checkGroundCollision(this.transform.position);
			if(_downwardHitObject!=null) {
				// The block moves by exactly the amount the object underneath moved since the last
				// frame. For example, a tile that moves 0.05 in x carries the block 0.05 in x.
				// Moves of 0.001 or less are ignored.
				Vector3 downwardHitObjectPositionDelta = _downwardHitObject.transform.transform.position - _lastDownwardHitObjectPosition;
				_lastDownwardHitObjectPosition = _downwardHitObject.transform.transform.position;
				if(downwardHitObjectPositionDelta.magnitude>0.001f) {
					this.transform.position = this.transform.position + downwardHitObjectPositionDelta;
				}
			}
		}

		// Once the block is more than 1 unit from spawn in x or z, TryPlay is called on every
		// frame.
		if(Mathf.Abs(transform.position.x - _spawnPosition.x)>1.0f || Mathf.Abs(transform.position.z - _spawnPosition.z)>1.0f) {
			AudioTriggerManager.Instance.pushblock.TryPlay();
		}

		// This runs on every frame while y stays below the threshold. The effects are spawned only
		// on the first of those frames, which _respawning guards. _respawning is set even when no
		// renderer was found, so a missing renderer does not cause a retry.
		if(y < yAxisRespawnThreshhold && parentRoom!=null && !parentRoom.APlayerHasDied) {
			_finalGeo.gameObject.SetActive(false);

			if(!_respawning) {
				MeshRenderer mr = _finalGeo.gameObject.GetComponentInChildren<MeshRenderer>();
				if(mr!=null) {
					_fxA = createObj<GE_PushBlockRespawnFX>( DSAssets.FXPrefabs.pushBlockFX );
					_fxA.transform.position = transform.position;
					_fxA.transform.rotation = mr.gameObject.transform.rotation;
					_fxA.transform.parent = this.transform.parent;
					// Both effects copy the block's main texture. One dissolves at the fall point,
					// and the other plays backwards at the spawn point.
					if(_fxA.mr!=null) { _fxA.mr.material.SetTexture("_MainTex", mr.material.GetTexture("_MainTex")); }
					_fxA.Update();

					_fxB = createObj<GE_PushBlockRespawnFX>( DSAssets.FXPrefabs.pushBlockFX );
					_fxB.transform.position = _spawnPosition;
					_fxB.transform.rotation = mr.gameObject.transform.rotation;
					_fxB.SetBackwards();
					_fxB.transform.parent = this.transform.parent;
					if(_fxB.mr!=null) { _fxB.mr.material.SetTexture("_MainTex", mr.material.GetTexture("_MainTex")); }
					_fxB.Update();
				}
			}
			_respawning = true;
			_respawnTimer += MGTime.deltaTime;
			// After more than one second below the threshold, the block returns to spawn and its
			// velocity is cleared.
			if(_respawnTimer > 1.0f) {
				transform.position = _spawnPosition;
				_finalGeo.gameObject.SetActive(true);
				_respawnTimer = 0.0f;
				_respawning = false;
				if(_rb!=null) { _rb.velocity = Vector3.zero; }
			}
		}

		if(_rb!=null) {
			// rotation.y is the quaternion component, not degrees. The first term pulls yaw back
			// toward identity and the second damps the spin. For example, q.y = 0.1 (about 11.5°
			// of yaw) gives a torque of −15.
			_rb.AddTorque( new Vector3( 0.0f, transform.rotation.y*-150.00f, 0.0f ) );
			_rb.AddTorque( new Vector3( 0.0f, _rb.angularVelocity.y*-5.0f, 0.0f ) );
		}
	}


}
