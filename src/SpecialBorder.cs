/*
 * Sets the border visible or hidden at Start, based on tierActive of the parent's CheckStars.
 * ActivateMe fades it in from 0 to full over one second.
 */
using UnityEngine;

public class SpecialBorder : MonoBehaviour
{
    CanvasGroup cnvGrp;

    void Start()
    {
        cnvGrp = GetComponent<CanvasGroup>();
        if(GetComponentInParent<CheckStars>().tierActive)
        {
            cnvGrp.alpha = 1f;
        }
        else
        {
            cnvGrp.alpha = 0f;
        }
    }

    //Call this function to make it appear
    public void ActivateMe()
    {
        StartCoroutine(FadeIn());
    }

    System.Collections.IEnumerator FadeIn()
    {
        float timeBuffer = 1f;
        float timer = 0f;
        while(timer < timeBuffer)
        {
            float perc = timer / timeBuffer;
            cnvGrp.alpha = perc;
            // Advances once per frame by scaled time, so the fade stalls while Time.timeScale is
            // 0.
            yield return null;
            timer += Time.deltaTime;
        }
        cnvGrp.alpha = 1f;
    }
}
