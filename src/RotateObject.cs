/*
 * Spins the object around z at a speed chosen once at Start. Clockwise rotation subtracts from the
 * z angle and counterclockwise adds to it, scaled by Time.deltaTime so the speed does not depend
 * on frame rate.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{

    private float speed;
    public bool autoRotate = true;
    public float degreesPerSecondMin = 360;
    public float degreesPerSecondMax = 720;
    //Set to clockwise, otherwise counterclockwise
    public bool clockwiseRotation = true;

    void Start()
    {

        // With the defaults, the object makes between one and two full turns per second.
        speed = Random.Range(degreesPerSecondMin, degreesPerSecondMax);
    }

    void Update()
    {

        if (autoRotate)
        {

            Vector3 euler = transform.eulerAngles;
            if (clockwiseRotation)
            {
                euler.z -= speed * Time.deltaTime;
            }
            else
            {
                euler.z += speed * Time.deltaTime;
            }
            transform.eulerAngles = euler;
        }
    }
}
