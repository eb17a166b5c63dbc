/*
 * Writes the saved normal or perfect star count into the Text on this object; if both flags are
 * set, the perfect count wins because it is written last.
 */
using UnityEngine;

public class ReadAmountOfStars : MonoBehaviour
{
    public bool normalStars;
    public bool perfectStars;

    void Start()
    {
        if(normalStars)
        {
            GetComponent<UnityEngine.UI.Text>().text = UserManager.SharedInstance().userSettings.normalStars.ToString();
        }
        if(perfectStars)
        {
            GetComponent<UnityEngine.UI.Text>().text = UserManager.SharedInstance().userSettings.perfectStars.ToString();
        }
    }
}
