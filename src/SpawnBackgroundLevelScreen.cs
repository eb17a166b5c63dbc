/*
 * Endlessly spawns drifting background objects for the level screen at random heights. Spawns
 * alternate between just outside the right edge and just outside the left edge of the view. Each
 * object gets random speed, rotation and scale from the TwoValues ranges, with signs flipped so it
 * drifts toward the middle of the screen.
 */
using UnityEngine;

public class SpawnBackgroundLevelScreen : MonoBehaviour
{
    public GameObject[] gameObjects;
    public float offsetX = 2f;
    public TwoValues timeInterval;
    public TwoValues speedX;
    public TwoValues speedY;
    public TwoValues rotationSpeed;
    public TwoValues scale;
    float ortSize;
    float aspect;
    int oddEven;

    void Start()
    {
        ortSize = Camera.main.orthographicSize;
        aspect = Camera.main.aspect;

        StartCoroutine(SpawnObjects());
    }

    System.Collections.IEnumerator SpawnObjects()
    {
        while (true)
        {
            float posY = Random.Range(-ortSize, ortSize);
            float posX = 0f;
            // Even counts spawn on the right and odd counts on the left, so the first object
            // appears on the right. Example: size 5, aspect 0.5625 and offsetX 2 give x ±4.8125.
            if(oddEven % 2 == 0)
            {
                posX = ortSize * aspect + offsetX;
            }
            else
            {
                posX = ortSize * aspect * -1f - offsetX;
            }
            Vector3 spawnPos = Vector3.zero;
            spawnPos.x = posX;
            spawnPos.y = posY;
            float waitTime = Random.Range(timeInterval.min, timeInterval.max);
            oddEven++;

            // The integer Random.Range excludes its maximum, so any index from 0 to Length - 1 can
            // be picked.
            GameObject newGO = Instantiate(gameObjects[Random.Range(0, gameObjects.Length)], spawnPos, Quaternion.identity);
            Vector2 speedGO = Vector2.zero;
            speedGO.x = Random.Range(speedX.min, speedX.max);
            speedGO.y = Random.Range(speedY.min, speedY.max);
            // Objects spawned on the right move left, and objects above the center move down. For
            // example, (4.8, 3) gets a velocity pointing left and down.
            if(posX > 0f)
            {
                speedGO.x *= -1f;
            }
            if(posY > 0f)
            {
                speedGO.y *= -1f;
            }

            float rotationGO = Random.Range(rotationSpeed.min, rotationSpeed.max);
            // Objects on the left spin the opposite way from those on the right.
            if (posX < 0f)
            {
                rotationGO *= -1f;
            }

            // Each prefab must carry a BackgroundSpeed component, which receives the chosen
            // values.
            BackgroundSpeed bgGO = newGO.GetComponent<BackgroundSpeed>();
            bgGO.SetSpeed(speedGO);
            bgGO.SetRotation(rotationGO);
            bgGO.SetScale(Random.Range(scale.min, scale.max));

            yield return new WaitForSeconds(waitTime);
        }
    }
}
