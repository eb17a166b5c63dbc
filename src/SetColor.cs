/*
 * Colors a sprite as a wall, a dangerous wall or a danger zone. At runtime Start waits one frame,
 * then takes colors from LevelManager.instance and sets the tag. A danger zone gets a random blend
 * of two colors. OnValidate keeps the three flags exclusive in the editor and previews fixed
 * colors.
 */
using UnityEngine;

public class SetColor : MonoBehaviour
{
    public bool isWall;
    public bool isDangerousWall;
    public bool isDangerZone;
    SpriteRenderer sprtRend;
    bool wasWall;
    bool wasDangerousWall;
    bool wasDangerZone;

    System.Collections.IEnumerator Start()
    {
        sprtRend = GetComponent<SpriteRenderer>();
        // Waiting one frame lets LevelManager.instance and its colors be set up by other scripts'
        // Awake and Start first.
        yield return null;
        if (isDangerZone)
        {
            float rand = Random.Range(0f, 1f);
            Color deltaColor = LevelManager.instance.dangerZoneColorA - LevelManager.instance.dangerZoneColorB;
            // Example: rand 0.25 gives a color a quarter of the way from B toward A, including
            // alpha.
            sprtRend.color = LevelManager.instance.dangerZoneColorB + deltaColor * rand;
        }

        if (isDangerousWall)
        {
            sprtRend.color = LevelManager.instance.dangerousWallColor;
            gameObject.tag = "Danger";
        }

        // If several flags are set, later blocks overwrite earlier ones, so a wall's color and tag
        // win.
        if (isWall)
        {
            sprtRend.color = LevelManager.instance.wallColor;
            gameObject.tag = "Wall";
        }
    }

    void OnValidate()
    {
        // wasWall, wasDangerousWall and wasDangerZone keep the last values, so only a flag just
        // switched on clears the other two, making the three flags mutually exclusive in the
        // editor.
        if (isWall && isWall != wasWall)
        {
            isDangerousWall = false;
            isDangerZone = false;
            gameObject.tag = "Wall";
            // This fixed color is only an editor preview; Start applies the level's colors at
            // runtime.
            GetComponent<SpriteRenderer>().color = new Color32(109, 176, 70, 255);
        }
        if (isDangerousWall && isDangerousWall != wasDangerousWall)
        {
            isWall = false;
            isDangerZone = false;
            gameObject.tag = "Danger";
            GetComponent<SpriteRenderer>().color = new Color32(174, 76, 76, 255);
        }
        // A danger zone clears the other flags but keeps the current tag and color.
        if (isDangerZone && isDangerZone != wasDangerZone)
        {
            isWall = false;
            isDangerousWall = false;
        }

        wasWall = isWall;
        wasDangerousWall = isDangerousWall;
        wasDangerZone = isDangerZone;
    }
}
