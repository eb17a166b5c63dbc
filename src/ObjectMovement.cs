/*
 * Adds an endless scale pulse and an optional random initial z rotation. Scaling picks one random
 * size factor and duration, then loops from the start scale to start × factor and back.
 */
using UnityEngine;
using System.Collections;

public class ObjectMovement : MonoBehaviour {

	[Header("-- Scaling --")]
	public bool activateScaling = false;
	public TwoValues scaleTime;
	public TwoValues scaleSize;

	[Header("-- Rotation --")]
	public bool activateRotation = false;
	public bool randomRotationStart = false;

	[Header("-- Movement --")]
	public bool activateMovement = false;

	// Use this for initialization
	void Start () {
		if (activateScaling) {
			StartCoroutine (Scaling ());
		}
		if (randomRotationStart) {
			transform.eulerAngles = Vector3.forward * Random.Range ( 0.0f, 360.0f );
		}
		if (activateRotation) {
			StartCoroutine (Rotating ());
		}
	}

	IEnumerator Scaling() {
		float randSize = Random.Range (scaleSize.min, scaleSize.max);
		float randTime = Random.Range (scaleTime.min, scaleTime.max);

		Vector3 startSize = transform.localScale;
		// For example, a scale of 1 and a factor of 1.5 give a delta of 0.5, so the scale swings
		// between 1 and 1.5.
		Vector3 deltaSize = transform.localScale * randSize - transform.localScale;
		while (true) {
			float timer = 0.0f;
			while (timer < randTime) {
				if (timer > randTime) {
					timer = randTime;
				}
				float perc = timer / randTime;
				transform.localScale = startSize + deltaSize * perc;
				yield return null;
				timer += Time.deltaTime;
			}

			// The pass back down reverses the same interpolation.
			timer = randTime;
			while (timer > 0.0f) {
				if (timer < 0.0f) {
					timer = 0.0f;
				}
				float perc = timer / randTime;
				transform.localScale = startSize + deltaSize * perc;
				yield return null;
				timer -= Time.deltaTime;
			}
		}

	}

	IEnumerator Rotating() {
		yield return null;
	}


}

/// <summary>
/// A min/max pair for Random.Range. With both at the default 1, the scale factor is 1, so no pulse
/// is visible.
/// </summary>
[System.Serializable]
public class TwoValues {
	public float min = 1.0f;
	public float max = 1.0f;
}
