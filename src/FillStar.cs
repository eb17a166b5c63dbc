/*
 * Fills a star image in proportion to the level's earned points against
 * LevelManager.instance.pointsStar. It plays a "Full" animation and sound once, when the star
 * fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillStar : MonoBehaviour {
    public AudioClip starIsFull;

    private float fullAmount;

    private Image star;
    private bool isFull = false;

    private Animator anim;
    private AudioSource myAudio;

    void Start() {
        star = GetComponent< Image >();
        star.fillAmount = 0;

        anim = GetComponentInParent< Animator >();
        myAudio = GetComponent< AudioSource >();

        fullAmount = LevelManager.instance.pointsStar;
    }
    public void Fill( float value ) {
        // Points are still added after the star is full, capped at the level total.
        LevelManager.pointsEarned += value;
        if( LevelManager.pointsEarned > LevelManager.instance.pointsTotal ) {
            LevelManager.pointsEarned = LevelManager.instance.pointsTotal;
        }

        if( !isFull ) {
            // For example, 3 points against a threshold of 4 fills the image to 0.75.
            float amount = LevelManager.pointsEarned / fullAmount;
            if( amount >= 1 ) {
                amount = 1;
                isFull = true;

                anim.SetTrigger( "Full" );
                myAudio.PlayOneShot( starIsFull, UserManager.SharedInstance().userSettings.volumeSFX );
            }
            star.fillAmount = amount;
        }
    }
}
