/*
 * Swaps in imageHQ at Start when x scale reaches sizeToHQ, e.g. 2 against 1.8.
 */
using UnityEngine;

public class GraphicsHQ : MonoBehaviour {
    public Sprite imageHQ;
    public float sizeToHQ = 1.8f;

    private void Start() {
        if( transform.localScale.x >= sizeToHQ && imageHQ != null ) {
            GetComponent< SpriteRenderer >().sprite = imageHQ;
        }
    }
}
