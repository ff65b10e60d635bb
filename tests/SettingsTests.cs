/*
 * These tests check that Settings takes legacy PlayerPrefs values on its first run and then saves
 * its own copy, so a later run ignores changes to the old keys and clearing removes settings.json.
 * They also check that GameData converts legacy per-mode statistics keys, records
 * statistics_version 1, and resets the values when its state is cleared.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    static Settings CreateSettings(SettingsMigrationCompany company)
    {
        return Objects.Create<Settings>("Settings", i => i.MigrationCompany = company);
    }

    [Theory]
    [InlineData(SettingsMigrationCompany.Altetia)]
    [InlineData(SettingsMigrationCompany.Ellavio)]
    public void FirstRunTakesOldKeysAndRemoteDefaultsAndASecondRunLoadsThem(SettingsMigrationCompany company)
    {
        // The folder returned here is where settings.json is checked for at the end of the test.
        var folder = Sdk.Clear();
        PlayerPrefs.SetInt("SoundOn", 0);
        PlayerPrefs.SetString("LayoutColor", "Cyan");
        PlayerPrefs.SetInt("CurrentLayoutEllavio", 2);

        var settings = CreateSettings(company);
        RemoteConfigSystem.Instance.Initialize();
        Assert.False(settings.IsSound);
        // The expected index depends on which company's legacy keys are migrated: 3 for one and 2
        // for the other.
        Assert.Equal(company == SettingsMigrationCompany.Altetia ? 3 : 2, settings.ColorIndex);
        Assert.True(settings.ShowScoringHints);
        Assert.True(settings.HighlightMatchingTiles);
        Assert.True(settings.IsFirstSession);
        // Clearing the flag here is what the second run must read back as false.
        settings.IsFirstSession = false;

        // The engine reset simulates a new launch. SoundOn is set to 1 afterwards, yet IsSound
        // stays false, which proves values now come from the saved settings rather than the old
        // key.
        Engine.Reset();
        PlayerPrefs.SetInt("SoundOn", 1);
        settings = CreateSettings(company);
        Assert.False(settings.IsSound);
        Assert.False(settings.IsFirstSession);
        Assert.Equal(company == SettingsMigrationCompany.Altetia ? 3 : 2, settings.ColorIndex);

        settings.ClearSettingsData();
        Engine.Reset();
        Assert.False(File.Exists(Path.Combine(folder, "settings.json")));
        // With the file gone and migration set to None, the default sound setting (on) applies.
        Assert.True(CreateSettings(SettingsMigrationCompany.None).IsSound);
    }

    [Fact]
    public void OldStatisticsAreConvertedOnce()
    {
        GameWorld.Clear();
        PlayerPrefs.SetInt("games_played_MULT_5", 5);
        PlayerPrefs.SetInt("games_won_MULT_5", 3);
        PlayerPrefs.SetInt("games_lost_MULT_5", 2);
        PlayerPrefs.SetInt("high_score_DRAW", 120);
        var config = Resources.Load<GameConfigsList>("Configs/GameConfigsList");

        var data = Objects.Create<GameData>("GameData", i => i.ConfigsList = config);
        // The legacy suffix MULT_5 feeds AllFives and DRAW feeds Draw, while Block had no keys and
        // stays at zero.
        var allFives = data.GetModeState(GameModeType.AllFives).Statistics;
        Assert.Equal((5, 3, 2), (allFives.Played, allFives.Won, allFives.Lost));
        Assert.Equal(120, data.GetModeState(GameModeType.Draw).Statistics.HighestScore);
        Assert.Equal(0, data.GetModeState(GameModeType.Block).Statistics.Played);
        // A version of 1 marks that the legacy statistics have already been converted.
        Assert.Equal(1, PlayerPrefs.GetInt("statistics_version"));

        data.CleareState();
        Assert.Equal(0, data.GetModeState(GameModeType.AllFives).Statistics.Played);
    }
}
