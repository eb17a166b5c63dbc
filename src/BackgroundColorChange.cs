/*
 * Each frame, tints the attached sprite from a start color toward an end color, both read from
 * LevelManager one frame after startup, scaling their difference by LevelManager.levelProgress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundColorChange : MonoBehaviour
{

    Color startColor;
    Color deltaColor;

    SpriteRenderer sprtRend;

    IEnumerator Start()
    {
        sprtRend= GetComponent<SpriteRenderer>();
        // Waits one frame before reading LevelManager.instance.
        yield return null;
        startColor = LevelManager.instance.backgroundStartColor;
        deltaColor = startColor-LevelManager.instance.backgroundEndColor;
        StartCoroutine(ChangeColor());
    }

    IEnumerator ChangeColor() {
        while (true)
        {
            // levelProgress 0 gives startColor; 1 gives startColor minus (startColor minus
            // endColor), which is endColor.
            sprtRend.color = startColor - deltaColor * LevelManager.levelProgress;
            yield return null;
        }
    }
}
