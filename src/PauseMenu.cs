/*
 * Shows and hides a pause overlay through a CanvasGroup, freezing Time.timeScale and switching
 * audio mixer snapshots. It leaves the level either by reloading the current scene or by loading
 * the level screen. isLoading lets only the first of these requests run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public UnityEngine.Audio.AudioMixerSnapshot pause;
    public UnityEngine.Audio.AudioMixerSnapshot normal;
    CanvasGroup cnvGrp;
    bool isLoading;

    void Awake()
    {
        cnvGrp = GetComponent<CanvasGroup>();
        // Time.timeScale carries over between scene loads, so calling ResumeGame here starts every
        // load unpaused with the overlay hidden.
        ResumeGame();
    }

    public void PauseGame()
    {
        pause.TransitionTo(0f);
        cnvGrp.alpha = 1f;
        cnvGrp.interactable = true;
        cnvGrp.blocksRaycasts = true;
        Time.timeScale = 0f;
        Ads.countTime = false;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
        normal.TransitionTo(0f);
        cnvGrp.alpha = 0f;
        cnvGrp.interactable = false;
        cnvGrp.blocksRaycasts = false;
        Ads.countTime = true;
    }

    public void Retry()
    {
        if (!isLoading)
        {
            isLoading = true;
            normal.TransitionTo(0f);
            LevelManager.numberOfRetries++;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    public void LevelScreen()
    {
        if (!isLoading)
        {
            isLoading = true;
            normal.TransitionTo(0f);
            // timeScale is restored here because it persists into the next scene; a value left at
            // 0 would freeze the level screen.
            Time.timeScale = 1f;
            VariableHolder.levelActive = false;
            LevelManager.numberOfRetries = 0;
            GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingScreen>().LoadNewScene("_Level Screen");
        }
    }
}
