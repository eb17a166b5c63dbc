/*
 * Hidden on Awake; OpenMenu shows it, and CloseMenu saves the user settings before hiding it.
 */
using UnityEngine;

public class SettingsMenu : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }

    public void CloseMenu()
    {
        UserManager.SharedInstance().SaveUserSettings();
        gameObject.SetActive(false);
    }

    public void OpenMenu()
    {
        gameObject.SetActive(true);
    }
}
