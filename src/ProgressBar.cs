/*
 * Fills a UI image with the share of pointsTotal reached by LevelManager.attracteeValue and places
 * the normal star marker along the bar. Once the bar has been completely full, it plays the
 * Destroy animation once on the perfect star when the value drops below pointsTotal. It does the
 * same for the normal star when the value drops below pointsStar.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public UnityEngine.UI.Image progressFill;
    public GameObject normalStar;
    public GameObject perfectStar;
    bool barFilled;
    bool normalStarActive = true;
    bool perfectStarActive = true;

    void Start()
    {
        LevelManager.attracteeValue = 0f;
        Vector3 normStarPos = normalStar.GetComponent<RectTransform>().anchoredPosition;
        // The star sits at the same fraction of the bar's width as pointsStar is of pointsTotal.
        // Example: 60 of 100 on a 400-wide bar gives x 240.
        normStarPos.x = LevelManager.instance.pointsStar / LevelManager.instance.pointsTotal * GetComponent<RectTransform>().rect.width;
        normalStar.GetComponent<RectTransform>().anchoredPosition = normStarPos;

        // Set fill color
        Color fillCol = VariableHolder.goodColor;
        if (LevelManager.instance.isTutorial)
        {
            fillCol = Color.gray;
        }
        // A white good color is also replaced with gray.
        if(fillCol == Color.white)
        {
            fillCol = Color.gray;
        }
        fillCol.a = 0.7f;
        progressFill.color = fillCol;
    }

    void Update()
    {
        float fillValue = LevelManager.attracteeValue / LevelManager.instance.pointsTotal;
        progressFill.fillAmount = fillValue;

        // This is exact equality, so barFilled is set only when the ratio reaches exactly 1.
        if (fillValue == 1f)
        {
            barFilled = true;
        }

        if (barFilled)
        {
            // The active flags make each star's Destroy trigger fire only once.
            if(LevelManager.attracteeValue < LevelManager.instance.pointsTotal && perfectStarActive)
            {
                perfectStar.GetComponent<Animator>().SetTrigger("Destroy");
                perfectStarActive = false;
            }
            if(LevelManager.attracteeValue < LevelManager.instance.pointsStar && normalStarActive)
            {
                normalStar.GetComponent<Animator>().SetTrigger("Destroy");
                normalStarActive = false;
            }
        }
    }
}
