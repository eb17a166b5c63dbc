/*
 * Keeps a danger zone's collider off until activated, then eases the zone's local y toward
 * targetPosition each frame. Activation comes from the DangerZone event or, outside tutorials,
 * straight from Start.
 */
using UnityEngine;

public class DangerZoneMoveIn : MonoBehaviour {
    public float speed = 1;

    private float targetPosition = -4.85f;

    private Vector3 positionToMoveTo;
    private Vector3 refPos;

    private bool activated = false;

    private void Start() {
        positionToMoveTo = transform.localPosition;
        positionToMoveTo.y = targetPosition;
        GetComponentInChildren< BoxCollider2D >().enabled = false;

        EventSystem.RegisterDelegate( ActivateDangerZone, EventType.DangerZone );

        if( !LevelManager.instance.isTutorial ) {
            ActivateDangerZone();
        }
    }
    private void Update() {
        if (activated)
        {
            // speed is SmoothDamp's smooth time, so larger values make the approach slower.
            transform.localPosition = Vector3.SmoothDamp( transform.localPosition, positionToMoveTo, ref refPos, speed );
        }
    }
    private void ActivateDangerZone() {
        GetComponentInChildren< BoxCollider2D >().enabled = true;
        activated = true;
    }

    /// <summary>
    /// Unregistering keeps the static EventSystem from holding a handler of a destroyed object.
    /// </summary>
    private void OnDestroy() {
        EventSystem.UnRegisterDelegate( ActivateDangerZone, EventType.DangerZone );
    }
}
