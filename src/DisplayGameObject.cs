/*
 * Shows, hides or flips the given object; toggling reads activeSelf, so the parents' state does
 * not affect it.
 */
using UnityEngine;

public class DisplayGameObject : MonoBehaviour {
    public void SetObjectActive( GameObject go ) {
        go.SetActive( true );
    }
    public void SetObjectInactive( GameObject go ) {
        go.SetActive( false );
    }
    public void ToggleActive( GameObject go ) {
        go.SetActive( !go.activeSelf );
    }
}
