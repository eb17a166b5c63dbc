/*
 * Asks the engine for 60 frames per second, an application-wide setting applied on Awake.
 */
using UnityEngine;

public class SetFrameRate : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = 60;
    }
}
