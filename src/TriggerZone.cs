/*
 * Collects ObstacleBehaviors that register from their Start. When the player's upper part reaches
 * this object's height, it starts each one's BeginBehavior and then destroys itself, so the
 * trigger fires only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerZone : MonoBehaviour
{
    List<ObstacleBehavior> objectsToTrigger;
    Transform player;

    void Awake()
    {
        // Created in Awake so the list exists before any ObstacleBehavior.Start calls
        // AddToTriggerList.
        objectsToTrigger = new List<ObstacleBehavior>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        // The player counts as arriving 0.4 of its y scale above its centre. Example: player y 10
        // with scale 1 triggers zones at y 10.4 or lower.
        if (player.position.y + player.localScale.y * 0.4f >= transform.position.y)
        {
            ObstacleBehavior[] obsArr = objectsToTrigger.ToArray();
            foreach(ObstacleBehavior obs in obsArr)
            {
                // The coroutine runs on the obstacle itself, so it keeps running after this zone
                // is destroyed.
                obs.StartCoroutine(obs.BeginBehavior());
            }
            Destroy(gameObject);
        }
    }

    public void AddToTriggerList(ObstacleBehavior newTriggerObject)
    {
        objectsToTrigger.Add(newTriggerObject);
    }
}
