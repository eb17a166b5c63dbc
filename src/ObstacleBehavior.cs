/*
 * Plays a list of timed steps (rotate, scale, move, fade out, fade in) on the object it is
 * attached to. Start either runs the sequence at once when no trigger is set, or registers with
 * the trigger object's TriggerZone, which calls BeginBehavior later. When there are no steps, the
 * component removes itself. BeginBehavior waits startDelay, then runs the steps in order. Each
 * step is interpolated linearly, yielding once per fixed update, then snapped to its exact end
 * value and followed by its wait. After each full pass isLooping takes the value of loop, so
 * clearing loop stops the sequence at the end of the current pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleBehavior : MonoBehaviour
{
    public float startDelay;
    public GameObject trigger;
    public ObstacleStep[] steps;
    public bool loop = true;
    /// <summary>
    /// Copied from loop only at the end of a full pass, so the first pass always runs, even when
    /// loop is false.
    /// </summary>
    bool isLooping = true;

    void Start()
    {
        if (steps.Length > 0)
        {
            if (trigger == null)
            {
                StartCoroutine(BeginBehavior());
            }
            else
            {
                // Requires a TriggerZone on the trigger object. Registering from Start works
                // because TriggerZone builds its list in Awake, which runs first.
                trigger.GetComponent<TriggerZone>().AddToTriggerList(this);
            }
        }
        else
        {
            // Destroy(this) removes only this component; the GameObject and its renderers stay.
            Destroy(this);
        }
    }

    public IEnumerator BeginBehavior()
    {
        yield return new WaitForSeconds(startDelay);
        while (isLooping)
        {
            foreach (ObstacleStep step in steps)
            {
                float timeBuffer = 0f;
                if (step.stepType == StepType.Rotate)
                {
                    // The rotation is subtracted, so a positive value turns clockwise. Example:
                    // start z 30 and rotateDergrees 90 give endRotation -60 and deltaRotation -90.
                    // Because both ends come from the stored start, the 0–360 wrapping of
                    // eulerAngles does not disturb the interpolation.
                    float startRotation = transform.eulerAngles.z;
                    float endRotation = startRotation - step.rotateDergrees;
                    float deltaRotation = endRotation - startRotation;
                  
                    timeBuffer = 0f;
                    // perc runs from 0 to just under 1, so the assignment after the loop sets the
                    // exact end. With executeTime 0 or less the loop is skipped and the step jumps
                    // straight to its end value.
                    while (timeBuffer < step.executeTime)
                    {
                        float perc = timeBuffer / step.executeTime;
                        Vector3 tempRot = transform.eulerAngles;
                        tempRot.z = startRotation + deltaRotation * perc;
                        transform.eulerAngles = tempRot;
                        yield return new WaitForFixedUpdate();
                        timeBuffer += Time.deltaTime;
                    }

                    Vector3 tempRotation = transform.eulerAngles;
                    tempRotation.z = endRotation;
                    transform.eulerAngles = tempRotation;
                }

                if (step.stepType == StepType.Scale)
                {
                    Vector3 startScale = transform.localScale;
                    // absoluteScaleSize is a target size, not a factor. A current scale of (2,2,1)
                    // with size 1 ends at (1,1,1); z is set too.
                    Vector3 endScale = Vector3.one * step.absoluteScaleSize;
                    Vector3 deltaScale = endScale - startScale;

                    timeBuffer = 0f;
                    while (timeBuffer < step.executeTime)
                    {
                        float perc = timeBuffer / step.executeTime;
                        transform.localScale = startScale + deltaScale * perc;
                        yield return new WaitForFixedUpdate();
                        timeBuffer += Time.deltaTime;
                    }

                    transform.localScale = endScale;
                }

                if (step.stepType == StepType.Move)
                {
                    Vector3 startPos = transform.position;
                    // moveDistance is an offset from the current world position, so repeated
                    // passes keep moving further; z is unchanged.
                    Vector3 endPos = startPos + new Vector3(step.moveDistance.x, step.moveDistance.y, 0f);
                    Vector3 deltaPos = endPos - startPos;

                    timeBuffer = 0f;
                    while (timeBuffer < step.executeTime)
                    {
                        float perc = timeBuffer / step.executeTime;
                        transform.position = startPos + deltaPos * perc;
                        yield return new WaitForFixedUpdate();
                        timeBuffer += Time.deltaTime;
                    }

                    transform.position = endPos;
                }

                if (step.stepType == StepType.Disappear)
                {
                    // GetComponentsInChildren also returns components on this object itself, so
                    // ownSprite is normally part of sprites as well.
                    SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
                    SpriteRenderer ownSprite = GetComponent<SpriteRenderer>();

                    timeBuffer = 0f;
                    while(timeBuffer < step.executeTime)
                    {
                        float perc = timeBuffer / step.executeTime;
                        Color tempCol;

                        if(ownSprite != null)
                        {
                            tempCol = ownSprite.color;
                            // Alpha falls from 1 toward 0 as perc grows.
                            tempCol.a = 1f - perc;
                            ownSprite.color = tempCol;
                        }

                        foreach (SpriteRenderer sprt in sprites)
                        {
                            tempCol = sprt.color;
                            tempCol.a = 1f - perc;
                            sprt.color = tempCol;
                        }

                        yield return new WaitForFixedUpdate();
                        timeBuffer += Time.deltaTime;
                    }

                    // After the fade, renderers and colliders are turned off so the object neither
                    // shows nor collides. An Appear step turns them back on.
                    if(ownSprite != null)
                    {
                        ownSprite.enabled = false;
                    }

                    foreach (SpriteRenderer sprt in sprites)
                    {
                        sprt.enabled = false;
                    }

                    // Colliders stay active for the whole fade-out and are disabled only here.
                    Collider2D[] colls = GetComponentsInChildren<Collider2D>();
                    Collider2D ownColl = GetComponent<Collider2D>();

                    if(ownColl != null)
                    {
                        ownColl.enabled = false;
                    }

                    foreach (Collider2D coll in colls)
                    {
                        coll.enabled = false;
                    }
                }

                if (step.stepType == StepType.Appear)
                {
                    SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
                    SpriteRenderer ownSprite = GetComponent<SpriteRenderer>();

                    // Appear enables renderers and colliders before fading in, so the object can
                    // collide while it is still nearly transparent.
                    if(ownSprite != null)
                    {
                        ownSprite.enabled = true;
                    }

                    foreach (SpriteRenderer sprt in sprites)
                    {
                        sprt.enabled = true;
                    }

                    Collider2D[] colls = GetComponentsInChildren<Collider2D>();
                    Collider2D ownColl = GetComponent<Collider2D>();

                    if(ownColl != null)
                    {
                        ownColl.enabled = true;
                    }

                    foreach (Collider2D coll in colls)
                    {
                        coll.enabled = true;
                    }

                    timeBuffer = 0f;
                    while (timeBuffer < step.executeTime)
                    {
                        float perc = timeBuffer / step.executeTime;
                        Color tempCol;

                        if (ownSprite != null)
                        {
                            tempCol = ownSprite.color;
                            tempCol.a = perc;
                            ownSprite.color = tempCol;
                        }

                        foreach (SpriteRenderer sprt in sprites)
                        {
                            tempCol = sprt.color;
                            tempCol.a = perc;
                            sprt.color = tempCol;
                        }

                        yield return new WaitForFixedUpdate();
                        timeBuffer += Time.deltaTime;
                    }

                    // Forces full opacity, since the loop stops just below alpha 1.
                    if (ownSprite != null)
                    {
                        Color newCol = ownSprite.color;
                        newCol.a = 1f;
                        ownSprite.color = newCol;
                    }
                    foreach (SpriteRenderer sprt in sprites)
                    {
                        Color newCol = sprt.color;
                        newCol.a = 1f;
                        sprt.color = newCol;
                    }
                }

                if (step.waitTime > 0f)
                {
                    // The wait is shortened by how far timeBuffer overshot executeTime. Example:
                    // executeTime 1, timeBuffer ending at 1.02 and waitTime 2 give a wait of 1.98.
                    yield return new WaitForSeconds(step.waitTime -(timeBuffer - step.executeTime));
                }

                // With both times at 0 or less, a step never yields, so a pass of such steps would
                // loop forever without yielding. Clearing loop ends the sequence after this pass,
                // and the yield gives up a frame.
                if (step.executeTime <= 0f && step.waitTime <= 0f)
                {
                    Debug.LogError("For GameObject (" + gameObject.name + ") both \"Execute Time\" and \"Wait Time\" are set to 0. One of the parameters must be greater than 0.");
                    loop = false;
                    yield return new WaitForFixedUpdate();
                }
            }
            isLooping = loop;
        }
    }
}
