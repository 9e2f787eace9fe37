/*
 * A hinged floor tile whose open amount is _dropTimer divided by dropDuration, turned each Update
 * into a tilt of up to -90 degrees about X. In trigger mode it opens once the trigger has held for
 * activationDelay and closes once released for deactivationDelay. inverseTrigger reverses that and
 * starts open. In auto mode it opens dropDelay seconds after walkOn is reported and closes after
 * returnDelay. Start hides the placeholder meshes and spawns the visible trapDoor geometry.
 */
using UnityEngine;

public class GE_TrapDoor : GE_BaseLevelObject
{
    public TILE_ORIENTATION orientation;
    public DROP_TYPE dropType;

    /// <summary>
    /// Kept within 0 to dropDuration by drop. Update divides it by dropDuration, so dropDuration
    /// has to stay above zero.
    /// </summary>
    private float _dropTimer = 0F;
    public float dropDuration = 0.1f;

    public float activationDelay;
    public float deactivationDelay = 0.5f;
    private float _deactivationTimer = 0F;
    private float _activationTimer = 0F;
    private bool _activated = false;

    public bool dropAutomatically = false;
    public float dropDelay = 2f;
    public float returnDelay = 3f;
    private bool _isWalkedOn;
    private float _autoDropTimer;
    private float _autoReturnTimer;

    private Rigidbody _rb;
	void Start ()
	{
        _rb = this.gameObject.GetComponent<Rigidbody>();
        if (_rb == null)
            Debug.LogError("### no rigidbody attached to dropdoor");

        if (dropType == DROP_TYPE.inverseTrigger)
            _dropTimer = dropDuration;

        MeshRenderer[] mrs = this.gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
            mr.enabled = false;


        _finalGeo = createObj(DSAssets.LevelObjectPrefabs.trapDoor);
         _finalGeo.LPZ();
        _finalGeo.transform.localRotation = Quaternion.identity;
	}

    void OnDrawGizmos()
    {
        setGizmoColor(INTERACTION_COLOR.none);

        if (!dropAutomatically)
        {
            switch (orientation)
            {
                case TILE_ORIENTATION.front:
                    Gizmos.DrawCube(transform.position + new Vector3(0, 0, -1), new Vector3(0.8f, 0.1f, 0.1f));
                    break;

                case TILE_ORIENTATION.left:
                    Gizmos.DrawCube(transform.position + new Vector3(-1, 0, 0), new Vector3(0.1f, 0.1f, 0.8f));
                    break;

                case TILE_ORIENTATION.right:
                    Gizmos.DrawCube(transform.position + new Vector3(1, 0, 0), new Vector3(0.1f, 0.1f, 0.8f));
                    break;
            }
        }

    }

    /// <summary>
    /// Moves the timer one frame's deltaTime toward open or closed, clamped at both ends. With a
    /// dropDuration of 0.1, a full swing takes 0.1 seconds.
    /// </summary>
    void drop(bool isDropping)
    {
        if (isDropping)
            _dropTimer = Mathf.Clamp(_dropTimer + MGTime.deltaTime, 0.0f, dropDuration);
        else
            _dropTimer = Mathf.Clamp(_dropTimer - MGTime.deltaTime, 0.0f, dropDuration);

    }

    void handleTriggerLogic()
    {
        // Each timer resets the other, so the delays measure unbroken time in one state. A trigger
        // that flickers off for less than deactivationDelay leaves the door open.
        if (_isTriggered)
        {
            _activationTimer += MGTime.deltaTime;
            if (_activationTimer >= activationDelay)
                _activated = true;

            _deactivationTimer = 0F;
        }
        else
        {
            _deactivationTimer += MGTime.deltaTime;
            if (_deactivationTimer >= deactivationDelay)
                _activated = false;

            _activationTimer = 0F;

        }

        bool isDropping = _activated;

        if (dropType == DROP_TYPE.inverseTrigger)
            isDropping = !isDropping;

        drop(isDropping);
    }

    public override void walkOn()
    {
        _isWalkedOn = true;
    }
    /// <summary>
    /// Once dropDelay has passed after walkOn, the flag clears and the return clock starts while
    /// _autoDropTimer stays at or above dropDelay, which keeps the door open. After returnDelay
    /// more seconds _autoDropTimer resets and the door closes. With a dropDelay of 2 and a
    /// returnDelay of 3, it opens 2 seconds after walkOn and closes about 3 seconds later. Walking
    /// on it again while open restarts the return clock.
    /// </summary>
    void handleDropLogic()
    {
        if (_isWalkedOn)
        {
            _autoDropTimer += MGTime.deltaTime;
            if (_autoDropTimer >= dropDelay)
            {
                _autoReturnTimer = 0f;
                _isWalkedOn = false;
            }
        }
        else
        {
            _autoReturnTimer += MGTime.deltaTime;
            if (_autoReturnTimer > returnDelay)
                _autoDropTimer = 0f;
        }

        drop(_autoDropTimer >= dropDelay);
    }

    public override void Update()
    {
        base.Update();

        switch (dropType)
        {
            case DROP_TYPE.trigger:
                handleTriggerLogic();
                break;
            case DROP_TYPE.inverseTrigger:
                handleTriggerLogic();
                break;

            case DROP_TYPE.auto:
                handleDropLogic();
                break;
        }

        float p = (_dropTimer/dropDuration);

        if (_rb != null)
        {
            // Each orientation fixes the hinge's yaw: front 0, left 90, right -90. Only the tilt
            // changes with p.
            switch (orientation)
            {
                case TILE_ORIENTATION.front:
                    _rb.MoveRotation(Quaternion.Euler(-90f * p, 0f, 0f));
                    break;

                case TILE_ORIENTATION.left:
                    _rb.MoveRotation(Quaternion.Euler(-90f * p, 90f, 0f));
                    break;

                case TILE_ORIENTATION.right:
                    _rb.MoveRotation(Quaternion.Euler(-90f * p, -90f, 0f));
                    break;
            }
        }
        else
        {
           
            // Without a rigidbody the transform is rotated directly, keeping its current yaw.
            transform.localRotation = Quaternion.Euler(new Vector3(-90f * p, transform.localRotation.eulerAngles.y, 0));
        }


    }
}
