/*
 * Loads the start screen, clicks Play after half a second, and checks that the level screen opens
 * with its two tiers and three level buttons, in that order.
 */
using UnityEngine;
using Xunit;

public class StartTests : Session {
    [Fact]
    public void PlayOpensTheLevelScreenWithItsTiersAndLevels() {
        Load("_Start Screen");
        Engine.Run(0.5f);

        Host.Click("Play");
        Engine.Run(0.1f);

        Assert.True(Host.SceneIs("_Level Screen"));
        Assert.Equal(new[] { "Tier 1", "Tier 2" }, System.Array.ConvertAll(Object.FindObjectsOfType<CheckStars>(), tier => tier.name));
        Assert.Equal(new[] { "Tutorial", "Level 1", "Level 2" }, System.Array.ConvertAll(Object.FindObjectsOfType<LevelMenu>(), level => level.name));
    }
}
