/*
 * Shows a frames-per-second readout that persists across scene loads and can be toggled at runtime
 * through displayFPS. isDisplayed tracks the text's state, so the text object is switched only on
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

[ ExecuteInEditMode ]
public class FPSCounter : MonoBehaviour {
    public bool displayFPS = true;
    public float refreshRate = 0.2f;
    public Text counterText;

    private bool isDisplayed = false;
    private int fpsCount;
    private float timer;

    private void Start() {
        DontDestroyOnLoad( gameObject );

        counterText.text = "FPS: Calculating...";
        if( displayFPS && !isDisplayed ) {
            counterText.gameObject.SetActive( true );
            isDisplayed = true;
        }
        if( !displayFPS && isDisplayed ) {
            counterText.gameObject.SetActive( false );
            isDisplayed = false;
        }
    }
    private void Update() {
        if( displayFPS && !isDisplayed ) {
            counterText.gameObject.SetActive( true );
            isDisplayed = true;
        }
        if( !displayFPS && isDisplayed ) {
            counterText.gameObject.SetActive( false );
            isDisplayed = false;
        }
        if( isDisplayed ) {
            timer += Time.deltaTime;
            fpsCount++;

            // Counts are averaged over windows just longer than refreshRate, then reset; nothing
            // is counted while hidden.
            if( timer > refreshRate ) {
                // Average frame time over the window: 0.21 s over 12 frames gives 0.0175 s, shown
                // as 57.1.
                float fps = timer / fpsCount;
                counterText.text = "FPS: " + ( 1f / fps ).ToString( "F1" );

                timer = 0;
                fpsCount = 0;
            }
        }
    }
}
