/*
 * Tints this sprite from the vertical scroll position of rectTrans along a piecewise-linear
 * gradient. The gradient runs from startColor at y = 0 to each BgColor's color at its coordinate.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMenuBackgroundColor : MonoBehaviour {

	public RectTransform rectTrans;
	public Color startColor;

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
		// Picks the lowest index whose coordinate is above y, defaulting to the last. This expects
		// the coordinates in ascending order.
		int segment = colorLength - 1;
		for (int f = colorLength-1; f >= 0; f--) {
			if(rectTrans.anchoredPosition.y < bgColor [f].coordinate) {
				segment = f;
			}
		}
		Color fromColor;
		float blend;
		Color add;

		if (segment == 0) {
			fromColor = startColor;
			// For example, with coordinates 1000 and 2000 and y = 1500, segment 1 blends 0.5,
			// halfway between the two colors. Past the last coordinate, blend is clamped to 1.
			blend = rectTrans.anchoredPosition.y / bgColor [segment].coordinate;
			add = bgColor [segment].color - startColor;
		} else {
			fromColor = bgColor [segment - 1].color;
			blend = (rectTrans.anchoredPosition.y - bgColor [segment - 1].coordinate) / (bgColor [segment].coordinate - bgColor [segment - 1].coordinate);
			add = bgColor [segment].color - bgColor [segment-1].color;
		}
		blend = blend > 1.0f ? 1.0f : blend;
		blend = blend < 0.0f ? 0.0f : blend;

		colorToUse = fromColor + add * blend;
		sprtRend.color = colorToUse;
	}
}

/// <summary>
/// An inspector-editable gradient stop. The name field is not read by the gradient.
/// </summary>
[System.Serializable]
public class BgColor {
	public float coordinate;
	public string name = "No name";
	public Color color = Color.white;
}
