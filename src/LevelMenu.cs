/*
 * One button on the level-select screen. Start reads this level's saved score, completion and
 * perfect flags from PlayerPrefs, keyed by the GameObject's name. It shows the badges, playing
 * each appear animation only the first time, and fills the star image. The button is enabled if
 * the parent tier is active or the level is a tutorial. LoadLevel writes the Level_* keys that
 * LevelManager.Awake reads, copies the tier colors, saves the scroll position and asks the loading
 * screen to load sceneName.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelMenu : MonoBehaviour {

	[Header("-- Level Setup --")]
	public float totalPoints;
	public float starPoints;

	[Header("-- References --")]
	public Text title;
	public Text score;
	public Image starFill;
	public Image lockImage;
	public Image completeImage;
	public Image perfectImage;

	[Header("-- Other --")]
	public string displayName = string.Empty;
	public string sceneName = string.Empty;
	public bool isTutorialLevel = false;
	/// <summary>
	/// The display uses ten times this. It is also stored as Level_Multiplier.
	/// </summary>
	public float multiplier = 1.0f;

	private Button myButton;

	private bool isActive = false;
	private bool completed = false;
	private bool completedPerfect = false;
	private string levelID = string.Empty;
	private bool isTierActive = false;

	// Use this for initialization
	void Start () {
		// The object name is the PlayerPrefs prefix and is passed on as Level_Name, so names must
		// be unique per level.
		levelID = this.gameObject.name;
		myButton = GetComponent<Button> ();
		// Without a CheckStars parent, the button stays locked unless it is a tutorial.
		CheckStars cS = GetComponentInParent<CheckStars> ();

		if (cS != null) {
			isTierActive = cS.tierActive;
		}

		float highscore = PlayerPrefs.GetFloat (levelID + "_score", 0.0f);
		completed = PlayerPrefs.GetInt (levelID + "_completed", 0) == 1;
		completedPerfect = PlayerPrefs.GetInt (levelID + "_perfect", 0) == 1;

		// Perfect Image
		if (perfectImage != null) {
			perfectImage.enabled = completedPerfect;
			if (completedPerfect) {
				// Check if animation is already played
				bool perfectAnim = PlayerPrefs.GetInt (levelID + "_perfectAnim", 0) == 1;
				if (!perfectAnim) {
					perfectImage.GetComponent<Animator> ().SetTrigger ("Appear");
					PlayerPrefs.SetInt (levelID + "_perfectAnim", 1);
				} 
				// Already played appear animation
				else {
					perfectImage.GetComponent<Animator> ().enabled = false;
				}
			} else {
				perfectImage.GetComponent<Animator> ().enabled = false;
			}
		}
		if (completeImage != null) {
			completeImage.enabled = completed;
			if (completed) {
				bool completeAnim = PlayerPrefs.GetInt (levelID + "_completedAnim", 0) == 1;
				if (!completeAnim) {
					completeImage.GetComponent<Animator> ().SetTrigger ("Appear Checkmark");
					PlayerPrefs.SetInt (levelID + "_completedAnim", 1);
				} else {
					completeImage.GetComponent<Animator> ().enabled = false;
				}
			} else {
				completeImage.GetComponent<Animator> ().enabled = false;
			}
		}

		// For example, a highscore of 6 with starPoints 8 fills 0.75. Higher scores are capped at
		// a full fill.
		float starPercentage = highscore / starPoints;
		if (starPercentage > 1.0f) {
			starPercentage = 1.0f;
		}
		starFill.fillAmount = starPercentage;

		if (isTutorialLevel) {
			isTierActive = true;
		}
		if (isTierActive) {
			SetActive (true);
		} else {
			SetActive (false);
		}
	}
	public void SetActive(bool active) {
		if (active) {
			myButton.interactable = true;
			isActive = true;
			title.text = displayName;
			// For example, a score of 7.3 with total 10 and multiplier 1 shows "73 / 100".
			score.text = (PlayerPrefs.GetFloat (levelID + "_score", 0.0f)*10.0f*multiplier).ToString ("F0") + " / " + (totalPoints*10.0f*multiplier).ToString ("F0");
			if (lockImage != null) {
				lockImage.enabled = false;
			}
		}
		else {
			myButton.interactable = false;
			isActive = false;
			title.text = string.Empty;
			score.text = string.Empty;
		}
	}

	public void LoadLevel() {
		if (isActive) {

			// These keys are what LevelManager.Awake reads in the play scene.
			PlayerPrefs.SetString ("Level_Name", levelID);
			PlayerPrefs.SetFloat ("Level_TotalPoints", totalPoints);
			PlayerPrefs.SetFloat ("Level_StarPoints", starPoints);
			PlayerPrefs.SetFloat ("Level_Multiplier", multiplier);
			if (completed) {
				PlayerPrefs.SetInt ("Level_Completed", 1);
			} else {
				PlayerPrefs.SetInt ("Level_Completed", 0);
			}
			if (completedPerfect) {
				PlayerPrefs.SetInt ("Level_Perfect", 1);
			} else {
				PlayerPrefs.SetInt ("Level_Perfect", 0);
			}
			// Tutorial levels keep the current shared colors. Other levels need a LevelTierSetup
			// parent.
			if (!isTutorialLevel) {
				LevelTierSetup lTS = GetComponentInParent<LevelTierSetup> ();
				VariableHolder.goodColor = lTS.goodColor;
				VariableHolder.evilColor = lTS.evilColor;
			}
			VariableHolder.levelScreenPos = GameObject.FindGameObjectWithTag ("LevelScrollMenu").GetComponent<RectTransform> ().anchoredPosition.y;

			GameObject.FindGameObjectWithTag ("Loading").GetComponent<LoadingScreen> ().LoadNewScene (sceneName);
		}
	}
}
