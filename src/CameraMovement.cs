/*
 * Scrolls the camera upward toward the tagged Goal, easing speed toward maxSpeed. It writes the
 * scrolled fraction of the distance to LevelManager.levelProgress every physics step.
 */
using UnityEngine;
using System.Collections;

public class CameraMovement : MonoBehaviour {
    public float startDelay = 2f;
    public float maxSpeed = 1f;
    public float smoothTime = 1f;

    private float currentSpeed = 0;
    private float currentSpeedRef;

    [HideInInspector]
    public float endPosition = 0;
    private float startPosition = 0;
    private float distanceToMove = 0;

    [HideInInspector]
    public bool moveCamera = false;

    private GameObject goal;

    private void Start() {
        goal = GameObject.FindGameObjectWithTag( "Goal" );
        // Places the view's top edge at the top of the goal's box collider. For example, goal y
        // 50, orthographic size 5 and collider height 2 give 50 - (10 - 2) / 2 = 46, so the view
        // spans 41 to 51.
        endPosition = goal.transform.position.y - ( Camera.main.orthographicSize * 2 - goal.GetComponent< BoxCollider2D >().size.y ) / 2;

        startPosition = transform.position.y;
        distanceToMove = endPosition - startPosition;
        // Tutorial levels skip the delayed start; there only another caller setting moveCamera
        // starts the scroll.
        if( !LevelManager.instance.isTutorial ) {
            StartCoroutine( StartDelay() );
        }
    }
    private void FixedUpdate() {
        if( moveCamera && VariableHolder.moveCamera && VariableHolder.levelActive && LevelManager.instance.tutorialPlay ) {
            currentSpeed = Mathf.SmoothDamp( currentSpeed, maxSpeed, ref currentSpeedRef, smoothTime );
            Vector3 newPos = transform.position + Vector3.up * currentSpeed * Time.deltaTime;
            // Stops at endPosition and ends movement, so progress reaches 1.
            if( newPos.y > endPosition ) {
                newPos.y = endPosition;
                moveCamera = false;
            }
            transform.position = newPos;
        }
        LevelManager.levelProgress = ( transform.position.y - startPosition ) / distanceToMove;
    }
    private IEnumerator StartDelay() {
        yield return new WaitForSeconds( startDelay );
        moveCamera = true;
    }
    public void SetCurrentSpeed( float value ) {
        currentSpeed = value;
    }
}
