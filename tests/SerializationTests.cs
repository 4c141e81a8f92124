/*
 * Round-trips a GameStatus through MySerialization and PlayerPrefs. It checks that toy ids, level
 * statuses and high scores survive the trip, that an unknown key loads as null, and that loading a
 * stored object of another type throws SerializationException.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;
using ZenriZo.GameLogic;

public class SerializationTests
{
    [Fact]
    public void Job27_MySerialization_saves_a_game_status_and_loads_it_back()
    {
        // Clearing PlayerPrefs first keeps keys left by earlier tests from deciding the null and
        // exception checks below.
        PlayerPrefs.DeleteAll();
        var status = new GameStatus { openToysIds = new List<int> { 3, 17 } };
        status.levelsInfo.Add(new Level { status = LevelStatus.statusComplete, highScore = 120 });
        status.levelsInfo.Add(new Level { status = LevelStatus.statusOpen });
        var serializer = new GameObject("s").AddComponent<MySerialization>();

        serializer.SaveObjToUserPref(GameConsts.PrefGameStatusKey, status);
        var loaded = (GameStatus)serializer.LoadObjFromUserPref(GameConsts.PrefGameStatusKey);

        Assert.Equal(new[] { 3, 17 }, loaded.openToysIds);
        Assert.Equal(new[] { LevelStatus.statusComplete, LevelStatus.statusOpen }, loaded.levelsInfo.ConvertAll(l => l.status));
        Assert.Equal(120, loaded.levelsInfo[0].highScore);
        Assert.Null(serializer.LoadObjFromUserPref("missing"));

        serializer.SaveObjToUserPref("other", new List<string> { "x" });
        Assert.Throws<SerializationException>(() => serializer.LoadObjFromUserPref("other"));
    }
}
