using Xunit;

public class SettingsTests : Session {
    [Fact]
    public void SavedSettingsComeBackFromSaveLoad() {
        UserSettings settings = UserManager.SharedInstance().userSettings;
        settings.normalStars = 3;
        settings.perfectStars = 1;
        settings.volumeMusic = 0.25f;
        settings.volumeSFX = 0.5f;
        UserManager.SharedInstance().SaveUserSettings();

        UserSettings loaded = (UserSettings)SaveLoad.Load("UserSettings");
        Assert.Equal(3, loaded.normalStars);
        Assert.Equal(1, loaded.perfectStars);
        Assert.Equal(0.25f, loaded.volumeMusic);
        Assert.Equal(0.5f, loaded.volumeSFX);
    }
}
