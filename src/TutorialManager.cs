/*
 * Runs a scripted tutorial as a step machine keyed on counter. Start hides every text box and
 * shows the welcome box after half a second. DisplayTextBox shows a box and then allows tapping
 * after a delay. In Update, a tap advances counter and hides the box. The first switch then shows
 * the next box or tells LevelManager to spawn, start the camera, pause or resume. The second
 * switch advances counter once the player has moved, the camera has climbed, or the level's
 * progress and points reach their targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour {

    /// <summary>
    /// Looked up by name or id in DisplayTextBox; every entry's object is hidden at startup.
    /// </summary>
    public TutorialTextBox[] textBoxes;

    /// <summary>
    /// Seconds between showing a box and accepting a tap that dismisses it.
    /// </summary>
    public float timeBeforeTapIsActive = 1;

    private GameObject player;
    private Transform camTrans;
    private float playerDistance;
    private Vector3 playerPosLastFrame;
    private LevelManager lvlManager;
    /// <summary>
    /// Current tutorial step. Steps 0, 1, 2, 6, 9, 12 and 15 show a box and wait for a tap. Steps
    /// 3, 5, 8, 11, 14 and 17 wait for a game condition. Steps 4, 7, 10, 13 and 16 run an action
    /// and move on at once.
    /// </summary>
    private int counter;
    /// <summary>
    /// Set only after a box has been visible for timeBeforeTapIsActive, and cleared by the tap that
    /// hides it.
    /// </summary>
    private bool canTap;
    private GameObject activeTextBox;
    /// <summary>
    /// Raised by a tap and cleared when DisplayTextBox starts. Steps without a box leave it raised,
    /// so the first switch keeps being checked each frame until a step that shows a box lowers it.
    /// </summary>
    private bool canShowTextBox;
    
    //STARTUP
    IEnumerator Start () {
        player = GameObject.FindGameObjectWithTag ("Player");
        // Baseline for the distance measured in step 3. It is not updated before then, so the
        // first frame of step 3 counts all movement since Start.
        playerPosLastFrame = player.transform.position;
        camTrans = Camera.main.transform;
        lvlManager = LevelManager.instance;

        foreach (TutorialTextBox box in textBoxes) {
            if (box.textBox != null) {
                box.textBox.SetActive (false);
            }
        }

        yield return new WaitForSeconds (0.5f);
        StartCoroutine (DisplayTextBox ("welcome"));
    }

    //UPDATE
    void Update () {
        //check button press
        if (canTap) {
            //Check for touch screen inout
            if (Input.touchCount > 0) {
                // Only the first touch that has just begun counts, and the break stops one
                // multi-touch frame from advancing more than one step.
                foreach (Touch t in Input.touches) {
                    //Make sure the input is touch
                    if (t.phase == TouchPhase.Began) {
                        counter++;
                        canTap = false;
                        activeTextBox.SetActive (false);
                        canShowTextBox = true;
                        break;
                    }
                }
            }
            else if (Input.GetMouseButtonDown (0)) {
                counter++;
                canTap = false;
                activeTextBox.SetActive (false);
                canShowTextBox = true;
            }
        }

        if (canShowTextBox) {
            switch (counter) {
                case 1:
                    // DisplayTextBox runs synchronously up to its first yield, so canShowTextBox
                    // is cleared before the next Update and this case fires once.
                    StartCoroutine (DisplayTextBox ("intro 01"));
                    lvlManager.TutorialSpawnAttractees ();
                    break;
                case 2:
                    StartCoroutine (DisplayTextBox ("intro 02"));
                    break;
                // Reached from step 3 with no tap. The increment moves straight to step 5, whose
                // camera check in the second switch runs in this same frame.
                case 4:
                    lvlManager.TutorialSpawnDangerZone ();
                    lvlManager.TutorialStartCamera ();
                    counter++;
                    break;
                case 6:
                    StartCoroutine (DisplayTextBox ("obstacles 01"));
                    lvlManager.TutorialPause ();
                    break;
                case 7:
                    lvlManager.TutorialPlay ();
                    counter++;
                    break;
                case 9:
                    StartCoroutine (DisplayTextBox ("obstacles 02"));
                    lvlManager.TutorialPause ();
                    break;
                case 10:
                    lvlManager.TutorialPlay ();
                    counter++;
                    break;
                case 12:
                    StartCoroutine (DisplayTextBox ("speed change 01"));
                    lvlManager.TutorialPause ();
                    break;
                case 13:
                    lvlManager.TutorialPlay ();
                    counter++;
                    break;
                case 15:
                    StartCoroutine (DisplayTextBox ("goal 01"));
                    lvlManager.TutorialPause ();
                    break;
                case 16:
                    lvlManager.TutorialPlay ();
                    counter++;
                    break;
                default:
                    break;
            }
        }

        //check for reaching next level step
        switch (counter) {
            case 3:
                // Adds this frame's movement to the running total; step 4 begins once the total
                // reaches one unit.
                Vector3 dist = playerPosLastFrame - player.transform.position;
                playerDistance += dist.magnitude;
                playerPosLastFrame = player.transform.position;
                if (playerDistance >= 1) {
                    counter++;
                }
                break;
            case 5:
                // Camera heights 8, 18 and 28 lead in turn to the first obstacle, second obstacle
                // and speed change boxes.
                if (camTrans.position.y >= 8) {
                    counter++;
                }
                break;
            case 8:
                if (camTrans.position.y >= 18) {
                    counter++;
                }
                break;
            case 11:
                if (camTrans.position.y >= 28) {
                    counter++;
                }
                break;
            case 14:
                if (LevelManager.levelProgress == 1) {
                    counter++;
                }
                break;
            case 17:
                if (LevelManager.pointsEarned >= LevelManager.instance.pointsStar) {
                    // Records completion in PlayerPrefs. The counter then moves to 18, which no
                    // case handles, so the tutorial stops advancing.
                    PlayerPrefs.SetInt ("Tutorial_complete", 1);
                    counter++;
                }
                break;
            default:
                break;
        }

        //TEST
        if (Input.GetKeyDown (KeyCode.Alpha1)) {
            lvlManager.TutorialSpawnAttractees ();
        }
        if (Input.GetKeyDown (KeyCode.Alpha2)) {
            lvlManager.TutorialSpawnDangerZone ();
        }
        if (Input.GetKeyDown (KeyCode.Alpha3)) {
            lvlManager.TutorialStartCamera ();
        }
        if (Input.GetKeyDown (KeyCode.Alpha4)) {
            lvlManager.TutorialPause ();
        }
        if (Input.GetKeyDown (KeyCode.Alpha5)) {
            lvlManager.TutorialPlay ();
        }
    }

    //METHODS
    IEnumerator DisplayTextBox (string name, int id = -1) {
        canShowTextBox = false;
        GameObject go = null;
        foreach (TutorialTextBox box in textBoxes) {
            if (box.name == name || box.id == id) {
                go = box.textBox;
            }
        }

        if (go != null) {
            activeTextBox = go;
            go.SetActive (true);

            yield return new WaitForSeconds (timeBeforeTapIsActive);
            canTap = true;
        }
        else {
            Debug.LogError ("No textbox was found!");
        }
    }

}

/// <summary>
/// Inspector entry that pairs a lookup name and id with its text box object.
/// </summary>
[System.Serializable]
public class TutorialTextBox {
    public string name;
    public int id;
    public GameObject textBox;
}
