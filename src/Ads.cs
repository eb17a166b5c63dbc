/*
 * Gates full-screen ads behind a cooldown timer, which counts in seconds while countTime is on. It
 * also reports when a showing ad has just ended. CheckAd samples Advertisement.isShowing once per
 * frame, so IsDone can detect the change from true to false.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour {
    public static Ads instance = null;

    public static float timer = 0f;
    public static bool countTime = false;
    public bool startTimer = true;
    /// <summary>
    /// Cooldown in seconds; IsReady only passes once timer reaches this.
    /// </summary>
    private float minTimeBetweenAds = 150f;

    private void Awake() {
        countTime = startTimer;

        instance = this;
        StartCoroutine (CheckAd());
    }
    private void Update() {
        if (countTime) {
            timer += Time.deltaTime;
            string display = timer.ToString ("F2") + " / " + minTimeBetweenAds.ToString ("F2");
            if (timer >= minTimeBetweenAds) {
                display += " - Ads active";
            }
        }
    }
    /// <summary>
    /// A true result also resets timer to zero, so each check that passes starts the next
    /// 150-second wait.
    /// </summary>
    public bool IsReady () {
        if (timer >= minTimeBetweenAds && Advertisement.IsReady () && VariableHolder.allowAds) {
            timer = 0;
            return true;
        }
        return false;
    }
    public void ShowAd () {
        Advertisement.Show ();
    }
    public bool IsShowing () {
        return Advertisement.isShowing;
    }
    bool showedThisFrame = false;
    bool showedLastFrame = false;
    /// <summary>
    /// True for one frame: when the older sample saw an ad showing and the newer one does not.
    /// </summary>
    public bool IsDone () {
        if (showedLastFrame && !showedThisFrame) {
            showedThisFrame = false;
            return true;
        }
        return false;
    }
    IEnumerator CheckAd () {
        while (true) {
            showedThisFrame = Advertisement.isShowing;
            yield return null;
            showedLastFrame = showedThisFrame;
        }
    }
}
