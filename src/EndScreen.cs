/*
 * Drives the end-of-level panel. It hides its sub-panels on Awake, shows a points line or "Game
 * Over" on Activate, and reveals the buttons, highscore and perfect badges on request. Retry and
 * level-screen loads are guarded by isLoading, so repeated clicks start only one load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndScreen : MonoBehaviour {
    public GameObject buttons;
    public GameObject highscore;
    public GameObject perfect;
    public Text textToDisplay;

    public Color winColor = Color.white;
    public Color loseColor = Color.white;

    private bool isLoading;

    private void Awake() {
        buttons.SetActive( false );
        highscore.SetActive( false );
        perfect.SetActive( false );
    }
    public void Activate( bool levelCompleted ) {
        gameObject.SetActive( true );
        if( levelCompleted ) {
            // A missing Level_Multiplier key reads as 0, which makes both numbers 0.
            float levelMultiplier = PlayerPrefs.GetFloat("Level_Multiplier");
            // Points are scaled by 10 and the multiplier, then rounded; 3.4 earned of 5 with
            // multiplier 1.5 shows "51 / 75 points".
            textToDisplay.text = ( LevelManager.pointsEarned * 10 *levelMultiplier ).ToString( "F0" ) +
                                " / " +
                                ( LevelManager.instance.pointsTotal * 10 * levelMultiplier ).ToString( "F0" ) + " points";
            textToDisplay.color = winColor;
        } else {
            textToDisplay.text = "Game Over";
            textToDisplay.color = loseColor;
        }
    }
    public void ShowButtons() {
        buttons.SetActive( true );
    }
    public void ShowNewHighscore() {
        highscore.SetActive( true );
    }
    public void ShowPerfect() {
        perfect.SetActive( true );
    }
    public void RetryLevel() {
        if( !isLoading ) {
            isLoading = true;

            // Set before reloading so the retried level starts active.
            VariableHolder.levelActive = true;

            SceneManager.LoadScene( SceneManager.GetActiveScene().buildIndex );
        }
    }
    public void LevelScreen() {
        if( !isLoading ) {
            isLoading = true;

            GameObject.FindGameObjectWithTag( "Loading" ).GetComponent< LoadingScreen >().LoadNewScene( "_Level Screen" );
        }
    }
}
