/*
 * One configurable step of an obstacle sequence, editable in the Inspector; only the fields that
 * match stepType are read.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleStep
{
    public string name;
    public StepType stepType;
    public float executeTime;
    public float waitTime;
    public float rotateDergrees;
    public float absoluteScaleSize;
    public Vector2 moveDistance = Vector2.zero;
}
