/*
 * Holds the object that AttracteeSetup switches its pull toward.
 */
using UnityEngine;

public class DefineGoalTarget : MonoBehaviour {
    public GameObject goalTarget;
}
