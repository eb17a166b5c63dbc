/*
 * Runs one play session of a level. Awake builds the palette from the shared good and evil colors,
 * or pushes the inspector colors into them, then loads the level values that LevelMenu stored in
 * PlayerPrefs. It colors and sizes the player and, outside tutorials, starts GenerateAttractees.
 * GenerateAttractees splits pointsTotal into attractee sizes over several frames, then sets
 * doneCreatingAttractees. Update ends the level once attracteeCount is zero after generation, and
 * awards the star the first time pointsEarned reaches pointsStar. EndLevel records the highscore
 * and perfect flags, starts the end-screen coroutine and reports the results; the static fields
 * and instance are shared with other scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class LevelManager : MonoBehaviour {

	[Header ("-- Attractee Setup --")]
	public float minSize = 0.3f;
	public float maxSize = 0.7f;
	public Color attracteeColor = Color.white;
	public GameObject attracteePrefab;
	/// <summary>
	/// GenerateAttractees yields once its counter, starting at 0, equals this value, so each frame
	/// runs spawnsPerFrame + 1 loop passes.
	/// </summary>
	public int spawnsPerFrame = 5;
	/// <summary>
	/// CreateAttractee places attractees this far left or right of the player, alternating sides.
	/// </summary>
	public float spawnOffsetX = 1.5f;
	/// <summary>
	/// When true, every pass uses a random size and the final equal pair is never made, so
	/// pointsRemaining can go below zero before the loop stops.
	/// </summary>
	public bool allowOneAttractee = false;
	[Header ("-- Player Setup --")]
	public float size = 1.2f;
	public Color playerColor = Color.white;

	[Header ("-- Level Setup --")]
	public float pointsTotal = 10.0f;
	public float pointsStar = 10.0f;

	[Header ("-- Environment Setup --")]
	public Color backgroundStartColor = Color.white;
	public Color backgroundEndColor = Color.white;
	public Color dangerZoneColorA = Color.white;
	public Color dangerZoneColorB = Color.white;
	public Color wallColor = Color.white;
	public Color dangerousWallColor = Color.white;

	[Header ("-- Other --")]
	public GameObject endScreenObject;
	public bool useOwnSettings = false;
	public bool isTutorial = false;
	public bool debugMode = false;
	public float debugPoints = 5.0f;
	public float debugStarPoints = 4.0f;

	[HideInInspector]
	public bool levelActive = true;
	private string levelName = string.Empty;
	[HideInInspector]
	public bool tutorialPlay = true;

	// Static variables
	public static float levelProgress = 0.0f;
	/// <summary>
	/// Incremented by CreateAttractee. After generation, Update treats zero as the end of the
	/// level.
	/// </summary>
	public static int attracteeCount = 0;
	public static int attracteeCollected = 0;
	public static float pointsEarned = 0.0f;
	public static float attracteeValue = 0.0f;
	/// <summary>
	/// Sent with the results and then reset to 0 in EndLevel.
	/// </summary>
	public static int numberOfRetries = 0;

	// Private variables
	private SpriteRenderer background;
	private float pointsRemaining;
	private GameObject player;
	private bool isCompleted = false;
	private bool isPerfect = false;
	private bool doneCreatingAttractees = false;
	private CameraMovement camMove;
	/// <summary>
	/// Snapshot of attracteeCount taken once generation finishes. EndLevel compares
	/// attracteeCollected with it.
	/// </summary>
	private int attracteeTotal = 0;


	// Static instance of the class
	public static LevelManager instance = null;
	void Awake() {
		if (!VariableHolder.deviceDetected) {
			VariableHolder.DetectDeviceSettings ();
		}
		instance = this;
		// camMove is needed by Update and the Tutorial methods, so the main camera must carry a
		// CameraMovement.
		camMove = Camera.main.GetComponent<CameraMovement> ();
		attracteeCollected = 0;
		if (isTutorial) {
			tutorialPlay = false;
		}

		// Settings from user - If not using own settings, choose from colors
		if (!useOwnSettings) {
			Color newGoodColor = VariableHolder.goodColor;
			Color newEvilColor = VariableHolder.evilColor;
			// The player gets a converted variant of the good color, drawn at 0.6 alpha.
			playerColor = VariableHolder.ConvertColor (newGoodColor, 1.0f, 0.9f);
			playerColor.a = 0.6f;
			attracteeColor = newGoodColor;
			dangerZoneColorA = newEvilColor;

			// Create the dark part of the dangerzone
			Color temp = newEvilColor*0.4f;
			temp.a = 1.0f;
			dangerZoneColorB = temp;

			// Dangerzone wall
			temp = dangerZoneColorA - (dangerZoneColorA - dangerZoneColorB) * 0.2f;
			temp.a = 1.0f;
			dangerousWallColor = temp;

			backgroundStartColor = VariableHolder.ConvertColor (newGoodColor, 0.2f, 0.9f);
			temp = Color.white * 0.9f;
			temp.a = 0.7f;
			backgroundEndColor = temp;
			wallColor = VariableHolder.ConvertColor (newGoodColor, 0.9f, 0.7f);
		} 
		// Use the specific colors
		else {
			// The inspector colors become the shared colors, so scripts reading VariableHolder,
			// such as NewCameraSpeed, match this level.
			VariableHolder.evilColor = dangerousWallColor;
			VariableHolder.goodColor = playerColor;
			if (SceneManager.GetActiveScene ().buildIndex > 1) {
				playerColor.a = 0.6f;
			}
		}

		int buildIndex = SceneManager.GetActiveScene ().buildIndex;
		pointsEarned = 0;
		// Scenes 0 and 1 keep their inspector values. Play scenes read the keys written by
		// LevelMenu.LoadLevel, and the end screen stays hidden until ShowNewAd.
		if (buildIndex > 1) {// Play level
			endScreenObject.SetActive (false);
			pointsTotal = PlayerPrefs.GetFloat ("Level_TotalPoints");
			pointsStar = PlayerPrefs.GetFloat ("Level_StarPoints");
			// These mirror the per-level flags, so a star or perfect star already earned is not
			// counted again.
			isCompleted = PlayerPrefs.GetInt("Level_Completed") == 1;
			isPerfect = PlayerPrefs.GetInt("Level_Perfect") == 1;
			levelName = PlayerPrefs.GetString ("Level_Name");
		}
		player = GameObject.FindGameObjectWithTag ("Player");
		player.GetComponent<SpriteRenderer> ().color = playerColor;
		player.transform.localScale = Vector3.one * size;

		// The background is the first SpriteRenderer under the main camera.
		background = Camera.main.GetComponentInChildren<SpriteRenderer> ();
		background.color = backgroundStartColor;

		// Applied after the PlayerPrefs read, so the debug values win.
		if (debugMode) {
			pointsTotal = debugPoints;
			pointsStar = debugStarPoints;
		}

		// Tutorials start generation later through TutorialSpawnAttractees.
		if (!isTutorial) {
			StartCoroutine (GenerateAttractees ());
		}
	}

	/// <summary>
	/// Runs the end-screen sequence. With both a highscore and a perfect run: activate, 1.2 s,
	/// highscore, 0.5 s, perfect, 1.0 s, then an ad if one is ready. It checks the ad every frame
	/// until it is done, then shows the buttons.
	/// </summary>
	IEnumerator ShowNewAd(bool levelCompleted, bool newHighscore, bool newPerfect = false) {

		endScreenObject.SetActive (true);

		EndScreen endScreen = endScreenObject.GetComponent<EndScreen> ();
		endScreen.Activate (levelCompleted);
		yield return new WaitForSeconds (1.2f);
		if (newHighscore) {
			endScreen.ShowNewHighscore ();
		}
		if (newPerfect) {
			if (newHighscore) {
				yield return new WaitForSeconds (0.5f);
			}
			endScreen.ShowPerfect ();
		}
		bool showingAd = false;
		if ((newHighscore || newPerfect)) {
			yield return new WaitForSeconds (1.0f);
		}
		if (Ads.instance.IsReady ()) {
			Ads.instance.ShowAd ();
			showingAd = true;
		}
		if (showingAd) {
			while (!Ads.instance.IsDone ()) {
				yield return null;
			}
			showingAd = false;
		}
		endScreen.ShowButtons ();
	}

	private void EndLevel() {

		// Floor the value to 1.0 decimal place
		pointsEarned = Mathf.Floor(pointsEarned*10.0f)/10.0f;

		Ads.countTime = false;
		bool newHighscore = false;
		bool newPerfect = false;
		VariableHolder.levelActive = false;
		// Clearing these stops Update from calling EndLevel again on the next frame.
		doneCreatingAttractees = false;
		bool completed = false;
		if (pointsEarned > 0) { // Player picked up more than 0 point - completed task
			completed = true;
			// Collecting every attractee counts as the full total, and earnings above the total
			// are capped.
			if (pointsEarned > pointsTotal || attracteeCollected == attracteeTotal) {
				pointsEarned = pointsTotal;
			} 
			// Highscore
			float currentHighscore = PlayerPrefs.GetFloat (levelName + "_score");
			if (pointsEarned > currentHighscore) {
				PlayerPrefs.SetFloat (levelName + "_score", pointsEarned);
				newHighscore = true;
			}
			// Check if this is a perfect run
			if (pointsEarned >= pointsTotal) {
				// isPerfect starts from Level_Perfect, so perfectStars grows only on the first
				// perfect run. newPerfect is still set, so the end screen shows it every time.
				if (!isPerfect) {
					PlayerPrefs.SetInt (levelName + "_perfect", 1);
					PlayerPrefs.SetInt ("Level_Perfect", 1);
					UserManager.SharedInstance().userSettings.perfectStars++;
					UserManager.SharedInstance ().SaveUserSettings ();
				}
				newPerfect = true;
				isPerfect = true;
			}

			StartCoroutine (ShowNewAd (true, newHighscore, newPerfect));
		} else { // Player did not complete the level

			StartCoroutine (ShowNewAd (false, newHighscore, newPerfect));
		}


		// Send data to database for analysis
		string lP = levelProgress.ToString ("F3");
		// Fraction of the total earned, with three decimals. For example, 7.3 / 10 gives "0.730".
		string pT = (pointsEarned / pointsTotal).ToString ("F3");
		bool star = false;
		if (pointsEarned >= pointsStar) {
			star = true;
		}
		int levelID = 0;
		if (!isTutorial) {
			// Outside tutorials, the level name's second space-separated word must be an integer
			// ("Level 12" gives 12); otherwise Split's index or int.Parse throws.
			levelID = int.Parse(levelName.Split(' ')[1]);
		}
		// keys and values are matched by position, so both arrays must keep the same order.
		string[] keys = { "levelID", "retries", "devicePlatform", "OS", "deviceModel", "deviceType", "levelName", "userID", "reachedGoal", "levelProgress", "starEarned", "levelPoints" };
		string[] values = { levelID.ToString(), numberOfRetries.ToString(), VariableHolder.devicePlatform, VariableHolder.deviceOS, VariableHolder.deviceModel, VariableHolder.deviceType, levelName, SystemInfo.deviceUniqueIdentifier, completed.ToString (), lP, star.ToString (), pT };
		// Devices reporting the type "Desktop" skip the upload.
		if (VariableHolder.deviceType != "Desktop") {
			ConnectToMySQL.instance.UploadData ("uploadData", keys, values);
		}
		int completedInt = completed ? 1 : 0;

		// Analytics Events
		numberOfRetries = 0;
		// numberOfRetries is already reset here, so this event carries no retry count.
		Analytics.CustomEvent ("endLevel", new Dictionary<string, object> {
			{ "name", levelName },
			{ "levelID", levelID },
			{ "progress", lP },
			{ "points", pT },
			{ "levelCompleted", completedInt }
		});
	}

	public void TutorialSpawnAttractees() {
		tutorialPlay = true;
		StartCoroutine (GenerateAttractees ());
	}

	public void TutorialSpawnDangerZone() {
		EventSystem.FireEvent (EventType.DangerZone);
	}

	public void TutorialStartCamera() {
		camMove.moveCamera = true;
	}
	/// <summary>
	/// Stops the player's motion, and Movement stops moving the player until TutorialPlay.
	/// </summary>
	public void TutorialPause() {
		player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		tutorialPlay = false;
	}
	public void TutorialPlay() {
		// Passes 0 to camMove.SetCurrentSpeed before resuming player control.
		camMove.SetCurrentSpeed (0.0f);
		tutorialPlay = true;
	}

	void Update() {

		// With points earned, the level ends only once the camera has stopped moving. With none,
		// it ends as soon as the last attractee is gone.
		if (VariableHolder.levelActive && doneCreatingAttractees && attracteeCount == 0) {
			// If the player has gotten any points, waits until camera stopped
			if (pointsEarned > 0) {
				if (!camMove.moveCamera) {
					EndLevel ();
				}
			}
			// Otherwise end the level when attractees are done
			else {
				EndLevel ();
			}
		}

		// If the points earned is bigger than the star points needed, reward star
		if ((pointsEarned / pointsStar) >= 1.0f && !isCompleted) {
			isCompleted = true;
			PlayerPrefs.SetInt (levelName + "_completed", 1);
			PlayerPrefs.SetInt ("Level_Completed", 1);
			UserManager.SharedInstance ().userSettings.normalStars++;
			UserManager.SharedInstance ().SaveUserSettings ();
		}
	}

	/// <summary>
	/// Example with total 10, min 0.3 and max 0.7: random sizes are taken while more than 1.4
	/// remains. If 1.1 is left, two attractees of 0.55 finish the set.
	/// </summary>
	IEnumerator GenerateAttractees() {
		GameObject attracteeContainer = new GameObject ();
		attracteeContainer.name = "Attractee Container";
		attracteeContainer.transform.position = Vector3.zero;
		pointsRemaining = pointsTotal;
		int spawnCounter = 0;

		// Short delay before the first spawn.
		yield return new WaitForSeconds (0.2f);

		while (pointsRemaining > 0) {
			// Create normal attractee
			if (pointsRemaining > (maxSize * 2) || allowOneAttractee) {
				float size = Random.Range (minSize, maxSize);
				// Rounds up to two decimals. For example, 0.4321 becomes 43.21, then 44, then
				// 0.44.
				size = Mathf.Ceil (size * 100) / 100;
				pointsRemaining -= size;
				GameObject clone = CreateAttractee (size);
				clone.transform.parent = attracteeContainer.transform;
			}
			// Create last two attractees
			else {
				float size = (pointsRemaining / 2.0f);
				size = Mathf.Ceil (size * 100) / 100;
				GameObject clone = CreateAttractee (size);
				clone.transform.parent = attracteeContainer.transform;
				clone = CreateAttractee (size);
				clone.transform.parent = attracteeContainer.transform;
				pointsRemaining = 0;
			}

			if (spawnCounter == spawnsPerFrame) {
				spawnCounter = 0;
				yield return null;
			} else
				spawnCounter++;
		}

		// Replaces the running sum kept by CreateAttractee with the level total.
		attracteeValue = pointsTotal;
		attracteeTotal = attracteeCount;
		doneCreatingAttractees = true;
	}

	/// <summary>
	/// Odd counts spawn to the right of the player and even counts to the left, with a y jitter of
	/// up to ±0.3. Mass equals size.
	/// </summary>
	GameObject CreateAttractee(float size) {
		
		attracteeCount++;
		attracteeValue += size;
		if (attracteeValue > pointsTotal) {
			attracteeValue = pointsTotal;
		}
		Vector3 position = player.transform.position;
		if (attracteeCount % 2 == 0) {
			position.x -= spawnOffsetX;
		} else {
			position.x += spawnOffsetX;
		}
		position.y += Random.Range(-0.3f, 0.3f);
		GameObject clone = Instantiate (attracteePrefab, position, Quaternion.identity);
		clone.transform.localScale = Vector3.one * size;
		clone.name = "Attractee (" + size.ToString("F2") + ")";
		clone.GetComponent<Rigidbody2D> ().mass = size;

		float grey;
		// Larger attractees are darker. With min 0.3 and max 0.7, a size of 0.6 gives 0.25, and
		// Lerp(0.3, 1, 0.25) = 0.475. Equal bounds would divide by zero, so a random shade is used
		// instead.
		if (maxSize == minSize)
			grey = Random.Range(0.0f, 1.0f);
		else
			grey = 1.0f - ((size - minSize) / (maxSize - minSize));
		grey = Mathf.Lerp (0.3f, 1.0f, grey);
		if (grey > 1.0f)
			grey = 1.0f;
		if (grey < 0.0f)
			grey = 0.0f;
		// Tints the good color channel by channel and keeps its alpha.
		clone.GetComponent<SpriteRenderer> ().color = attracteeColor * new Color (grey, grey, grey, 1);
		return clone;
	}
}
