/*
 * Pulls an object toward the tagged Player each physics step and keeps it inside the camera view
 * plus a margin. Once level progress hits 1, it redirects the object to the goal's target.
 * Touching a Danger collider or a Star trigger starts a grow-and-fade removal, after which the
 * object is destroyed and LevelManager.attracteeCount is decremented.
 */
using UnityEngine;
using System.Collections;

public class AttracteeSetup : MonoBehaviour {
    private AudioSource myAudio;
    private SpriteRenderer sprtRend;
    private Rigidbody2D myRigid;

    public GameObject target;
    public float force = 1f;
    public float destroyTime = 0.5f;
    public float destroySize = 1.5f;
    public float collectTime = 0.5f;
    public float collectSize = 0.5f;

    public AudioClip[] pop = new AudioClip[ 5 ];

    private float outsideCameraBoundary = 1f;
    /// <summary>
    /// Horizontal limits are fixed from the camera position at Start. Vertical limits are checked
    /// against the camera's current y each step, since the camera scrolls upward.
    /// </summary>
    private float maxX, minX, maxY, minY, boundaryX, boundaryY;
    private Transform cameraTransform;

    private GameObject goalTarget;
    private bool changeTarget = false;
    private bool movementActive = true;

    private bool beenCollected = false;

    private void Start() {
        myAudio = GetComponent< AudioSource >();
        target = GameObject.FindGameObjectWithTag( "Player" );
        cameraTransform = Camera.main.transform;

        sprtRend = GetComponent< SpriteRenderer >();
        myRigid = GetComponent< Rigidbody2D >();

        // Half the visible width plus the margin. For example, orthographic size 5 and aspect
        // 0.5625 give 3.8125, so with the camera at x 0 the limits are ±3.8125.
        boundaryX = Camera.main.orthographicSize * Camera.main.aspect + outsideCameraBoundary;
        boundaryY = Camera.main.orthographicSize + outsideCameraBoundary;

        minX = cameraTransform.position.x - boundaryX;
        maxX = cameraTransform.position.x + boundaryX;

        GameObject go = GameObject.FindGameObjectWithTag( "Goal" );
        if( go != null ) {
            goalTarget = go.GetComponent< DefineGoalTarget >().goalTarget;
        }
        // Without a goal target the audio source is removed, so WhenDestroyed plays no pop sound
        // on such levels.
        if( goalTarget == null ) {
            Destroy( myAudio );
        }
    }

    private void FixedUpdate() {
        if( movementActive && VariableHolder.levelActive && LevelManager.instance.tutorialPlay ) {
            Vector2 direction = ( target.transform.position - transform.position ).normalized;

            myRigid.AddForce( direction * force );

            Vector3 newPos = transform.position;
            // An object past a limit is put back half a margin inside it and stopped; with maxX
            // 3.8125 it lands at 3.3125.
            if( newPos.x > maxX ) {
                newPos.x = maxX - outsideCameraBoundary / 2;
                myRigid.velocity = Vector2.zero;
            }
            if( newPos.x < minX ) {
                myRigid.velocity = Vector2.zero;
                newPos.x = minX + outsideCameraBoundary / 2;
            }
            if( newPos.y > cameraTransform.position.y + boundaryY ) {
                myRigid.velocity = Vector2.zero;
                newPos.y = cameraTransform.position.y + boundaryY - outsideCameraBoundary / 2;
            }
            if( newPos.y < cameraTransform.position.y - boundaryY ) {
                myRigid.velocity = Vector2.zero;
                newPos.y = cameraTransform.position.y - boundaryY + outsideCameraBoundary / 2;
            }

            transform.position = newPos;
        } else {
            // While the level is inactive or the tutorial is not playing, velocity is zeroed every
            // step so the object stays put.
            myRigid.velocity = Vector2.zero;
        }

        // changeTarget makes the switch to the goal target happen only once.
        if( !changeTarget && LevelManager.levelProgress == 1 && goalTarget != null ) {
            changeTarget = true;
            target = goalTarget;
        }
    }
    private void OnDestroy() {
        LevelManager.attracteeCount--;
    }
    /// <summary>
    /// Subtracts the object's x scale from the level's value. WhenDestroyed disables the collider
    /// before its first yield, so this runs once per object.
    /// </summary>
    private void OnCollisionStay2D( Collision2D coll ) {
        if( coll.gameObject.tag == "Danger" ) {
            LevelManager.attracteeValue -= transform.localScale.x;
            StartCoroutine (WhenDestroyed());
        }
    }
    private void OnTriggerStay2D( Collider2D coll ) {
        // beenCollected keeps a second star from counting the same object.
        if( coll.tag == "Star" && !beenCollected ) {
            coll.GetComponent< FillStar >().Fill( transform.localScale.x );
            LevelManager.attracteeCollected++;
            beenCollected = true;
            StartCoroutine (WhenDestroyed());
        }
    }
    private IEnumerator WhenDestroyed() {
        if( myAudio != null ) {
            myAudio.PlayOneShot( pop[ Random.Range( 0, pop.Length ) ], UserManager.SharedInstance().userSettings.volumeSFX );
        }
        movementActive = false;
        GetComponent<Collider2D>().enabled = false;
        myRigid.velocity = Vector2.zero;

        // Scale grows linearly toward destroySize times its start while alpha falls from 1. With
        // scale 1 and destroySize 1.5, halfway gives scale 1.25 and alpha 0.5.
        Vector3 deltaSize = transform.localScale * destroySize - transform.localScale;
        Vector3 startSize = transform.localScale;

        Color startColor = sprtRend.color;

        float counter = 0;
        while( counter < destroyTime ) {
            float perc = counter / destroyTime;
            transform.localScale = startSize + deltaSize * perc;

            Color newColor = startColor;
            newColor.a = 1 - perc;
            sprtRend.color = newColor;

            yield return null;
            counter += Time.deltaTime;
        }
        Destroy( gameObject );
    }
}
