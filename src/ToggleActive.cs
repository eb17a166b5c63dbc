/*
 * Destroys the object once it is more than 7 units below the camera.
 */
using UnityEngine;

public class ToggleActive : MonoBehaviour
{
    Transform cam;
    Transform myself;

    void Start()
    {
        cam = Camera.main.transform;
        myself = transform;
    }

    void Update()
    {
        if(myself.position.y < cam.position.y - 7f)
        {
            Destroy(gameObject);
        }
    }
}
