/*
 * Binds a slider to the stored SFX or music volume in the user settings and writes each change
 * back. For SFX it also plays a random preview clip at the new volume. A timer counted down in
 * Update limits these previews to at most one per timeBetweenSFX seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour {

    public bool isMusic;
    public bool isSFX;

    public float timeBetweenSFX = 0.15f;

    public AudioClip[] sfxVolume;

    private Slider mySlider;
    private bool active;
    private float timer;
    private AudioSource myAudio;

    //STARTUP
    void Start () {
        myAudio = GetComponent<AudioSource> ();
        mySlider = GetComponent<Slider> ();
        // Starting the timer full means no preview plays during the first timeBetweenSFX seconds.
        timer = timeBetweenSFX;

        if (isSFX) {
            mySlider.value = UserManager.SharedInstance ().userSettings.volumeSFX;
        }
        if (isMusic) {
            mySlider.value = UserManager.SharedInstance ().userSettings.volumeMusic;
        }
        // Set only after the stored value is loaded, so NewValue ignores any call caused by that
        // assignment.
        active = true;
    }

    //UPDATE
    void Update () {
        timer -= Time.deltaTime;
    }

    //METHODS
    public void NewValue () {
        if (active) {
            if (isSFX) {
                UserManager.SharedInstance ().userSettings.volumeSFX = mySlider.value;

                if (timer <= 0) {
                    myAudio.PlayOneShot (sfxVolume[Random.Range (0, sfxVolume.Length)], mySlider.value);
                    timer = timeBetweenSFX;
                }
            }
            if (isMusic) {
                UserManager.SharedInstance ().userSettings.volumeMusic = mySlider.value;
            }
        }
    }

}
