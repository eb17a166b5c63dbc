/*
 * Checks that star counts and volumes saved through UserManager come back unchanged, field by
 * field, from SaveLoad's UserSettings entry.
 */
using Xunit;

public class SettingsTests : Session {
    [Fact]
    public void SavedSettingsComeBackFromSaveLoad() {
        SaveSettings(3, 1, 0.25f, 0.5f);

        UserSettings loaded = (UserSettings)SaveLoad.Load("UserSettings");
        Assert.Equal(3, loaded.normalStars);
        Assert.Equal(1, loaded.perfectStars);
        Assert.Equal(0.25f, loaded.volumeMusic);
        Assert.Equal(0.5f, loaded.volumeSFX);
    }
}
