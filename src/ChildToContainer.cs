/*
 * In the editor, whenever its inspector values are validated, moves an active root-level object
 * under the scene object named "Obstacles" and makes it the first child.
 */
using UnityEngine;

[ ExecuteInEditMode ]
public class ChildToContainer : MonoBehaviour {
    [HideInInspector]
    public int test;

    private void OnValidate() {
        if( gameObject.activeInHierarchy && gameObject.transform.parent == null ) {
            GameObject containerObject = GameObject.Find( "Obstacles" );
            if( containerObject != null ) {
                Transform container = containerObject.transform;
                gameObject.transform.parent = container;
                transform.SetAsFirstSibling();
            }
        }
    }
}
