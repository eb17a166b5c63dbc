/*
 * Holds a level's good and evil colours and its id, set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelColors : MonoBehaviour {
    [Header( "-- Set these colors --" )]
    public Color goodColor = Color.white;
    public Color evilColor = Color.white;

    [Header( "-- ID --" )]
    public string id = string.Empty;

    private Image myImage;
}
