/*
 * Publishes the last started instance statically and holds a colour.
 */
using UnityEngine;

public class InfoManager : MonoBehaviour {
    public static InfoManager instance;

    public Color newColor;

    private void Start() {
        instance = this;
    }
    private void Update() {
    }
}
