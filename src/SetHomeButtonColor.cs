/*
 * Every frame, tints the image with the level menu background color scaled by 1.2; the
 * multiplication also scales alpha.
 */
using UnityEngine;

public class SetHomeButtonColor : MonoBehaviour
{
    LevelMenuBackgroundColor bgColor;
    UnityEngine.UI.Image myImage;

    void Start()
    {
        bgColor = Camera.main.GetComponentInChildren<LevelMenuBackgroundColor>();
        myImage = GetComponent<UnityEngine.UI.Image>();
    }

    void Update()
    {
        myImage.color = bgColor.colorToUse * 1.2f;
    }
}
