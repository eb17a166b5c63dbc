/*
 * A lazily created single instance holding UserSettings. Construction loads the stored settings
 * through SaveLoad and falls back to fresh defaults, which are saved at once.
 */
using UnityEngine;

public class UserManager {
    private static UserManager _instance = null;
    public UserSettings userSettings = null;

    private UserManager()
    {
        LoadUserSettings();
    }

    public static UserManager SharedInstance()
    {
        if (_instance == null)
        {
            _instance = new UserManager();
            if (_instance == null)
            {
                Debug.LogError("Could not instantiate LocalizationManager");
            }
        }
        return _instance;
    }

    private void LoadUserSettings()
    {
        if (userSettings != null)
        {
            return;
        }
        if(SaveLoad.Exists("UserSettings"))
        {
            userSettings = (UserSettings)SaveLoad.Load("UserSettings");
        }
        // Covers both a missing saved entry and a Load that returns null.
        if (userSettings == null)
        {
            ResetSettings();
        }
    }
    
    public void SaveUserSettings()
    {
        SaveLoad.Save("UserSettings", userSettings);
    }
    
    public void ResetSettings()
    {
        userSettings = new UserSettings();
        // Resetting overwrites the stored settings immediately.
        SaveUserSettings();
    }
}
