/*
 * Holds a tier's good and evil colors, which LevelMenu copies into the shared colors when one of
 * its levels is loaded. Start blanks textGO.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTierSetup : MonoBehaviour {

	[Header("-- Set these colors --")]
	public Color goodColor = Color.white;
	public Color evilColor = Color.white;

	[Header("-- ID --")]
	public string title = "Missing title";
	public string id = string.Empty;

	public Text textGO;
	private Image myImage;

	// Use this for initialization
	void Start () {
		textGO.text = string.Empty;
	}
}
