/*
 * A marker that changes the camera's maximum speed when the player reaches it. CheckColor shows
 * the evil color if its speed is above the camera's current maximum, else the good color, and
 * reruns on every SpeedChange event. On triggering, it plays a sound and sets the maximum to
 * newCameraSpeed - 1 (at least 0.5). It then fires SpeedChange, grows and fades out, and is
 * destroyed once the sound ends.
 */
using UnityEngine;
using System.Collections;

public class NewCameraSpeed : MonoBehaviour {

	public AudioClip speedUp;
	public AudioClip speedDown;

	[Range(0.5f, 6.0f)]
	public float newCameraSpeed = 3.0f;

	private Transform player;
	private CameraMovement camMove;
	private SpriteRenderer sprtRend;

	private float smoothTime = 0.5f, animTime = 0.5f;
	private float scaleSize = 8.5f;

	private bool isTriggered = false;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		camMove = Camera.main.GetComponent<CameraMovement> ();
		sprtRend = GetComponent<SpriteRenderer> ();
		CheckColor ();
		EventSystem.RegisterDelegate (new EventDelegate(CheckColor), EventType.SpeedChange);
	}
	
	// Update is called once per frame
	void Update () {
		
		// Triggers when the player's y plus 40% of its scale reaches the marker.
		if (player.position.y + player.localScale.y * 0.4f >= transform.position.y && !isTriggered) {
			isTriggered = true;
			// Compared against the maximum before it changes. For example, a marker of 4 against
			// 2.5 plays speedUp and sets the maximum to 3.
			if (newCameraSpeed > camMove.maxSpeed) {
				GetComponent<AudioSource> ().PlayOneShot (speedUp);
				Destroy (this.gameObject, speedUp.length);
			} else {
				GetComponent<AudioSource> ().PlayOneShot (speedDown);
				Destroy (this.gameObject, speedDown.length);
			}
			// For example, a marker of 1.2 gives 0.2, which is raised to 0.5.
			float newSpeed = newCameraSpeed-1.0f;
			if (newSpeed < 0.5f) {
				newSpeed = 0.5f;
			}
			camMove.maxSpeed = newSpeed;
			camMove.smoothTime = smoothTime;
			EventSystem.FireEvent (EventType.SpeedChange);
			StartCoroutine (KillMe ());
		}
	}

	void OnDestroy()
	{
		// A new delegate for the same method and target compares equal, so this removes the one
		// registered in Start.
		EventSystem.UnRegisterDelegate (new EventDelegate(CheckColor), EventType.SpeedChange);
	}

	void CheckColor() {
		// After triggering, KillMe controls the color.
		if (!isTriggered) {
			sprtRend.color = (newCameraSpeed > camMove.maxSpeed ? VariableHolder.evilColor : VariableHolder.goodColor);
		}
	}

	/// <summary>
	/// Grows the scale from 1 to nearly 9.5 times its start (1 + 8.5) and fades alpha from 1 toward
	/// 0 over 0.5 s.
	/// </summary>
	IEnumerator KillMe() {

		Vector3 startScale = transform.localScale;
		float timer = 0.0f;
		while (timer < animTime) {
			float perc = timer / animTime;
			transform.localScale = startScale + startScale * scaleSize * perc;
			Color tempCol = sprtRend.color;
			tempCol.a = 1.0f - perc;
			sprtRend.color = tempCol;
			yield return null;
			timer += Time.deltaTime;
		}
	}
}
