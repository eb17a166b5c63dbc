/*
 * Loads the scene that follows the current one in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {


    public void StartApp () {
        SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex + 1);
    }

}
