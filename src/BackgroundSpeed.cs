/*
 * Moves and spins its object each frame at per-second rates set by callers; scale is set directly
 * and uniformly.
 */
using UnityEngine;

public class BackgroundSpeed : MonoBehaviour {
    private Vector3 speed = Vector3.zero;
    private float rotationSpeed = 0f;

    private void Update() {
        transform.position += speed * Time.deltaTime;
        transform.eulerAngles += Vector3.forward * rotationSpeed * Time.deltaTime;
    }
    /// <summary>
    /// The Vector2 becomes a Vector3 with z zero, so movement stays in the plane.
    /// </summary>
    public void SetSpeed( Vector2 newValue ) {
        speed = newValue;
    }
    public void SetRotation( float newValue ) {
        rotationSpeed = newValue;
    }
    public void SetScale( float newValue ) {
        transform.localScale = Vector3.one * newValue;
    }
}
