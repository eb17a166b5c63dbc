using UnityEngine;
using UnityEngine.UI;

public class LevelMenuBackgroundColor : MonoBehaviour {

	public RectTransform rectTrans;
	public Color startColor;

	/// <summary>
	/// Entries must be in ascending coordinate order for the search in Update to choose the right
	/// segment.
	/// </summary>
	public BgColor[] bgColor = new BgColor[2];

	[HideInInspector]
	public Color colorToUse;

	private SpriteRenderer sprtRend;
	private int colorLength;

	// Use this for initialization
	void Start () {
		sprtRend = GetComponent<SpriteRenderer> ();
		colorLength = bgColor.Length;
	}
	
	// Update is called once per frame
	void Update () {
		int previous = colorLength - 1;
		// Searching from the top down leaves the lowest entry whose coordinate is above the
		// current position.
		for (int f = colorLength-1; f >= 0; f--) {
			if(rectTrans.anchoredPosition.y < bgColor [f].coordinate) {
				previous = f;
			}
		}
		Color value1;
		float value2;
		Color add;

		if (previous == 0) {
			value1 = startColor;
			// In the first segment, the blend runs from startColor at position 0.
			value2 = rectTrans.anchoredPosition.y / bgColor [previous].coordinate;
			add = bgColor [previous].color - startColor;
		} else {
			value1 = bgColor [previous - 1].color;
			value2 = (rectTrans.anchoredPosition.y - bgColor [previous - 1].coordinate) / (bgColor [previous].coordinate - bgColor [previous - 1].coordinate);
			add = bgColor [previous].color - bgColor [previous-1].color;
		}
		// Clamping holds the colour at the end colour past the last coordinate.
		value2 = value2 > 1.0f ? 1.0f : value2;
		value2 = value2 < 0.0f ? 0.0f : value2;

		colorToUse = value1 + add * value2;
		sprtRend.color = colorToUse;
	}
}

[System.Serializable]
public class BgColor {
	public float coordinate;
	public string name = "No name";
	public Color color = Color.white;
}
