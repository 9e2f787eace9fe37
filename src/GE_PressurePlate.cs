/*
 * Pressure plate that recolours its mesh once when linked and plays a press sound that is limited
 * by a short timer. SetPressed refills a 0.1 s buffer, and Update drains it. The sound plays only
 * when a press arrives after the buffer has run out, so presses repeated every frame sound once,
 * and the plate sounds again only after a gap of more than 0.1 s.
 */
using System;
using UnityEngine;
public class GE_PressurePlate : GE_BaseLevelObject
{
    private bool _didRoomLink;
    public GameObject pressurePlateModel;
    private float buffer;
    private void Start()
    {
        roomLink();
    }
    public override void roomLink()
    {
        if (_didRoomLink)
        {
            return;
        }
        _didRoomLink = true;
        base.roomLink();
        clearMeshOnDestruct = true;
        if (pressurePlateModel != null)
        {
            materialSwap(pressurePlateModel);
        }
        MGMeshUtil.setMeshColor(gameObject, colorRef, false, false);
    }
    private void OnDrawGizmos()
    {
        setGizmoColor(INTERACTION_COLOR.none);
    }
    public void SetPressed()
    {
        if (buffer <= 0f)
        {
            MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.pressurePlate, -1, 0.95f + UnityEngine.Random.value * 0.1f);
        }
        buffer = 0.1f;
    }
    public override void Update()
    {
        base.Update();
        if (buffer > 0f)
        {
            buffer -= MGTime.deltaTime;
        }
    }
}
