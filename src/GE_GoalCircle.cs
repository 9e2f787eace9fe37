/*
 * Goal marker that tints its glow meshes from the inherited colour and shows them only while
 * activationBuffer stays positive. A hat instance follows a player of its HatParent colour,
 * floating 0.7 above them. roomLink runs only once whether it is called from Start or by a
 * spawner. A prePlaced instance instead spawns a goal circle under itself as its final geometry
 * and skips its own mesh setup. PlayerEntered and PlayerLeft keep the first player to enter as
 * currentPlayer until that player leaves.
 */
using UnityEngine;
public class GE_GoalCircle : GE_BaseLevelObject
{
    private bool _didRoomLink;
    public MGBaseObject outerGlow;
    public MGBaseObject innerGlow;
    public bool isHat;
    public INTERACTION_COLOR HatParent;
    private GameObject robot;
    public float activationBuffer;
    public bool prePlaced;
    private GE_PlayerBase _parentPlayer;
    public GE_PlayerBase currentPlayer;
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
        if (prePlaced)
        {
            // The spawned circle takes this colour and is linked at once, and its own _didRoomLink
            // guard keeps a later Start from linking it again.
            GE_GoalCircle goalCircle = createObj<GE_GoalCircle>(DSAssets.LevelObjectPrefabs.goalCircle);
            goalCircle.interactionColor = interactionColor;
            goalCircle.LPZ();
            _finalGeo = goalCircle;
            goalCircle.roomLink();
            return;
        }
        clearMeshOnDestruct = true;
        materialSwap(gameObject);
        if (outerGlow != null)
        {
            MeshFilter outerFilter = outerGlow.GetComponent<MeshFilter>();
            if (outerFilter != null)
            {
                MGMeshUtil.multiplyMeshColor(outerFilter, colorRef);
            }
            MeshFilter innerFilter = innerGlow.GetComponent<MeshFilter>();
            if (innerFilter != null)
            {
                // The inner glow is tinted 75% of the way to white. Red (1,0,0) becomes
                // (1,0.75,0.75).
                MGMeshUtil.multiplyMeshColor(innerFilter, colorRef + (Color.white - colorRef) * 0.75f);
            }
        }
    }
    public override void Update()
    {
        base.Update();
        if (isHat)
        {
            if (_parentPlayer == null)
            {
                // Searches for the player again each frame until one is found.
                _parentPlayer = parentRoom.getPlayerByColor(HatParent);
            }
            if (_parentPlayer != null)
            {
                base.transform.position = _parentPlayer.transform.position + new Vector3(0f, 0.7f, 0f);
            }
        }
        if (outerGlow != null && innerGlow != null)
        {
            // The buffer drops by frame time every frame and can fall below zero. The glows show
            // only while something keeps raising it above zero.
            if (activationBuffer > 0f)
            {
                outerGlow.gameObject.SetActive(true);
                innerGlow.gameObject.SetActive(true);
            }
            else
            {
                outerGlow.gameObject.SetActive(false);
                innerGlow.gameObject.SetActive(false);
            }
            activationBuffer -= MGTime.deltaTime;
        }
    }
    public void PlayerEntered(GE_PlayerBase player)
    {
        // Only the first player to enter is held; later entrants are ignored until it leaves.
        if (currentPlayer == null)
        {
            currentPlayer = player;
        }
    }
    public void PlayerLeft(GE_PlayerBase player)
    {
        // Clears only when the player leaving is the held one and matches the circle's colour.
        if (player.interactionColor == interactionColor && currentPlayer == player)
        {
            currentPlayer = null;
        }
    }
    private void OnDrawGizmos()
    {
        setGizmoColor(INTERACTION_COLOR.none);
        for (int i = 0; i < 10; i++)
        {
            float angle = MathLib.degreesToRadians((i > 0) ? (36f * i) : 0f);
            Gizmos.DrawLine(base.transform.position + MathLib.radiansToXZVector3(angle, 0.3f) + new Vector3(0f, 0.05f, 0f), base.transform.position + MathLib.radiansToXZVector3(angle + MathLib.degreesToRadians(36f), 0.3f) + new Vector3(0f, 0.05f, 0f));
            Gizmos.DrawLine(base.transform.position + MathLib.radiansToXZVector3(angle, 0.2f) + new Vector3(0f, 0.05f, 0f), base.transform.position + MathLib.radiansToXZVector3(angle + MathLib.degreesToRadians(36f), 0.2f) + new Vector3(0f, 0.05f, 0f));
            Gizmos.DrawSphere(base.transform.position, 0.2f);
        }
    }
}
