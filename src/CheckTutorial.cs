/*
 * Hides its object once PlayerPrefs marks the tutorial as complete.
 */
using UnityEngine;

public class CheckTutorial : MonoBehaviour {
    private void Awake() {
        bool show = PlayerPrefs.GetInt( "Tutorial_complete", 0 ) == 0;
        gameObject.SetActive( show );
    }
}
