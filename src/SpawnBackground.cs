/*
 * Spawns background objects ahead of this moving object as it climbs. Each time its y passes
 * lastSpawnPosition, the threshold moves up by deltaSpawnDistance. An object is then placed
 * yPositionOffset above, with random x offset, rotation and scale. Nothing is spawned at or past
 * endPosition, which is read from CameraMovement one frame after Start.
 */
using UnityEngine;

public class SpawnBackground : MonoBehaviour
{
    public GameObject objectToSpawn;
    public float firstSpawnDistance;
    public float deltaSpawnDistance = 8f;
    public float yPositionOffset = 10f;
    float lastSpawnPosition;
    float endPosition;

    System.Collections.IEnumerator Start()
    {
        lastSpawnPosition = firstSpawnDistance;
        yield return null;
        // Stops spawning half a view height plus 1.5 before the camera's end. Example: endPosition
        // 100 and size 5 give 93.5.
        endPosition = GetComponent<CameraMovement>().endPosition - Camera.main.orthographicSize - 1.5f; 
        SpawnObject(true);
    }

    void Update()
    {
        // At most one spawn per frame; after a big jump, the threshold catches up over later
        // frames.
        if(transform.position.y >= lastSpawnPosition)
        {
            lastSpawnPosition += deltaSpawnDistance;
            SpawnObject();
        }
    }

    void SpawnObject(bool isFirst = false)
    {
        Vector3 spawnPos = transform.position;
        spawnPos.z = 0;
        if(!isFirst)
        {
            spawnPos.y += yPositionOffset + Random.Range(-0.5f, 0.5f);
        }
        else
        {
            // The first object lands near the current height, from 1 below to 4 above.
            spawnPos.y += Random.Range(-1f, 4f);
        }

        if(spawnPos.y < endPosition)
        {
            spawnPos.x += Random.Range(-2f, 2f);
            GameObject go = Instantiate(objectToSpawn, spawnPos, Quaternion.identity);
            go.transform.eulerAngles = Vector3.forward * Random.Range(0f, 360f);
            // Multiplies the prefab's own scale by 1 to 3.
            go.transform.localScale *= Random.Range(1f, 3f);
        }
    }
}
