/*
 * Destroys a background object once it is more than 10 units below the camera, or once its
 * distance from x = 0 exceeds a limit fixed at Start.
 */
using UnityEngine;

public class RemoveBackgroundObject : MonoBehaviour
{
    Transform cameraTrans;
    float maxPosX;

    void Start()
    {
        cameraTrans = Camera.main.transform;
        // The limit is the camera's x plus half the view width plus 3. Example: camera x 0, size 5
        // and aspect 0.5625 give 5.8125.
        maxPosX = cameraTrans.transform.position.x + (Camera.main.orthographicSize * Camera.main.aspect + 3f);
    }

    void Update()
    {
        if (transform.position.y < cameraTrans.position.y - 10f)
        {
            Destroy(gameObject);
        }

        if (Mathf.Abs(transform.position.x) > maxPosX)
        {
            Destroy(gameObject);
        }
    }
}
