/*
 * Loads either the next scene in build order or a named one, optionally storing the level menu's
 * scroll height first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour {
    public bool nextScene = false;
    public string specificScene = string.Empty;
    public bool saveLevelScreenPosition = false;

    public void LoadScene() {
        if( saveLevelScreenPosition ) {
            // Saves the anchored y of the object tagged LevelScrollMenu into
            // VariableHolder.levelScreenPos before the scene is replaced.
            VariableHolder.levelScreenPos = GameObject.FindGameObjectWithTag( "LevelScrollMenu" ).GetComponent< RectTransform >().anchoredPosition.y;
        }
        if( nextScene ) {
            SceneManager.LoadScene( SceneManager.GetActiveScene().buildIndex + 1 );
        } else {
            SceneManager.LoadScene( specificScene );
        }
    }
}
