/*
 * Shows a level tier as locked or unlocked from its PlayerPrefs flag. It shows unlock graphics
 * when the user's normal and perfect star totals meet the tier's requirements. ActivateTier saves
 * the flag, recolours the panel and enables the tier's child LevelMenu components.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckStars : MonoBehaviour {
    public int starsNeeded = 0;
    public int perfectStarsNeeded = 0;
    public Text starText;
    public Text perfectText;

    public GameObject unlockGraphics;
    public GameObject specialBorder;

    [HideInInspector]
    public bool tierActive = false;

    private Image myImg;

    private string tierID;

    public AudioClip unlockSound;

    public Color inactiveColor = Color.gray;

    private void Awake() {
        myImg = GetComponent< Image >();

        if( starText != null ) {
            starText.text = starsNeeded.ToString();
        }
        if( perfectText != null ) {
            perfectText.text = perfectStarsNeeded.ToString();
            // A tier needing no perfect stars hides the parent of the perfect-star label.
            if (perfectStarsNeeded == 0) {
                perfectText.transform.parent.gameObject.SetActive (false);
            }
        }

        tierID = GetComponent< LevelTierSetup >().id;
        // The key is the LevelTierSetup id plus "_isActive"; a missing key reads as 0, so tiers
        // start locked.
        tierActive = PlayerPrefs.GetInt( tierID + "_isActive", 0 ) == 1;
        myImg = GetComponent< Image >();

        if( tierActive ) {
            Color newColor = VariableHolder.ConvertColor( GetComponent< LevelTierSetup >().goodColor, 0.8f, 0.85f );
            newColor.a = 0.55f;
            myImg.color = newColor;
        } else {
            myImg.color = inactiveColor;

            // Both totals must meet their thresholds; for example, 20 normal and 3 perfect stars
            // qualify for a tier needing 15 and 3.
            if( UserManager.SharedInstance().userSettings.normalStars >= starsNeeded &&
                UserManager.SharedInstance().userSettings.perfectStars >= perfectStarsNeeded ) {
                unlockGraphics.SetActive( true );
            }
        }
    }
    public void ActivateTier() {
        if( specialBorder != null ) {
            specialBorder.GetComponent< SpecialBorder >().ActivateMe();
        }

        GetComponent<AudioSource>().PlayOneShot( unlockSound );

        unlockGraphics.GetComponent< Animator >().SetTrigger( "Unlock" );

        Color newColor = VariableHolder.ConvertColor( GetComponent< LevelTierSetup >().goodColor, 0.8f, 0.85f );
        newColor.a = 0.55f;
        myImg.color = newColor;

        // Persisting the flag makes Awake show the tier as active on later loads.
        PlayerPrefs.SetInt( tierID + "_isActive", 1 );
        tierActive = true;

        LevelMenu[] menus = GetComponentsInChildren< LevelMenu >();
        foreach( LevelMenu menu in menus ) {
            menu.SetActive( true );
        }
    }
}
