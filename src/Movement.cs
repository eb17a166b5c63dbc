/*
 * Lets the player drag their object. Update grabs a touch or click that starts over a collider
 * whose first hit is tagged Player, and records the pointer id and grab offset. FixedUpdate moves
 * the rigidbody to the pointer plus offset while held. When released, it keeps the object at the
 * screen point saved at release.
 */
using UnityEngine;

public class Movement : MonoBehaviour {

	public LayerMask touchMask;
	public bool onStartScreen = false;

	private Rigidbody2D myRigid;
	private Collider2D[] colls;
	private Vector2 worldPos, offset, screenCoordinate;
	/// <summary>
	/// -2 means nothing is held, -1 the mouse, and any other value a touch fingerId.
	/// </summary>
	private int touchID = -2;
	private bool controlsActive = true;

	// Use this for initialization
	void Start () {
		myRigid = GetComponent<Rigidbody2D> ();
		SetObjectInteraction (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Ended && touchID == touch.fingerId) {
					SetObjectInteraction (false);
				}

				if (touch.phase == TouchPhase.Began && touchID == -2) {
					worldPos = Camera.main.ScreenToWorldPoint (touch.position);
					colls = Physics2D.OverlapPointAll (worldPos, touchMask);
					// Only the first overlapping collider is checked for the Player tag.
					if (colls.Length > 0 && colls[0].tag == "Player") {
						SetObjectInteraction (true, touch.fingerId);
					}	
				}
			}
		} else {
			if (Input.GetMouseButtonDown (0)) {
				worldPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				colls = Physics2D.OverlapPointAll (worldPos, touchMask);
				if (colls.Length > 0 && colls [0].tag == "Player") {
					SetObjectInteraction (true, -1);
				}
			}

			if (Input.GetMouseButtonUp (0)) {
				SetObjectInteraction (false);
			}
		}
	}

	void FixedUpdate () {
		if (Input.touchCount > 0) {
			foreach (Touch touch in Input.touches) {
				if (touch.fingerId == touchID) {
					worldPos = Camera.main.ScreenToWorldPoint (touch.position);
					colls = Physics2D.OverlapPointAll (worldPos, touchMask);
				}
			}
		} else if (Input.GetMouseButton (0)) {
			worldPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			colls = Physics2D.OverlapPointAll (worldPos, touchMask);
		}

		// If the level isnt active anymore, deactivate controls
		if (controlsActive && !VariableHolder.levelActive) {
			SetObjectInteraction (false);
			controlsActive = false;
		}

		Vector2 newPosition;
		// Player is still touching
		if (touchID > -2 && VariableHolder.levelActive) {
			newPosition = worldPos + offset;
		} 
		// Player not touching
		else {
			// Turning the saved screen point back into world space each step keeps the player
			// fixed on screen while the camera moves.
			newPosition = Camera.main.ScreenToWorldPoint (screenCoordinate);
		}

		// Clamp y value of player
		if (!onStartScreen) {
			// The player may not go lower than 3.85 units below the camera's centre.
			if (newPosition.y <= Camera.main.transform.position.y - (4.35f-0.5f)) {
				newPosition.y = Camera.main.transform.position.y - (4.35f-0.5f);
			}
		}

		// Positions are computed every step, but they are applied only while LevelManager allows
		// play.
		if (LevelManager.instance.tutorialPlay) {
			myRigid.MovePosition (newPosition);
		}
	}
	void SetObjectInteraction (bool isActive, int id = -2) {
		if (isActive) {
			// Keeping the offset stops the object from snapping its centre to the pointer.
			offset = (Vector2)transform.position - worldPos;
			touchID = id;
		} 
		else {
			touchID = -2;
			screenCoordinate = Camera.main.WorldToScreenPoint (transform.position);
		}
	}
}
