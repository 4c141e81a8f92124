/*
 * Checks pieces shared across scenes: the zoom picker's graphic copies on the age canvas,
 * GameState's opened-toy lookup, and the per-level toy and egg tables. It also checks that every
 * sprite and audio clip named by that data, or by a fixed list, loads from Resources. Scene tests
 * use the statically imported Game helpers Start, Find and Do.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ConsoleApplication1;
using Picker;
using UnityEngine;
using Xunit;
using ZenriZo.GameLogic;
using static Game;

public class SharedTests
{
    [Fact]
    public void Job28_ZoomPickerItem_copies_its_graphics_and_makes_new_copies_when_it_changes_parent()
    {
        Start("Start");
        var copies = Find("CanvasUserAge/Picker/ZoomItems").transform;
        Assert.Equal(60, copies.childCount);
        var first = copies.GetChild(0).gameObject;
        Assert.Equal("Label(ZoomItemGraphic)", first.name);

        var item = Find("CanvasUserAge/Picker/Content/Age1").transform;
        // Setting an item's parent to the parent it already has still counts as a parent change
        // here. The test expects the old copies to be destroyed and a fresh set of 60 made, so the
        // first copy compares equal to null under Unity's destroyed-object rule.
        item.SetParent(item.parent);

        Assert.True(first == null);
        Assert.Equal(60, copies.childCount);
        // The test expects the last copy's height to match Age1's Number child after the content
        // scrolls by 250.
        Do("move CanvasUserAge/Picker/Content 0 250");
        Assert.Equal(item.Find("Number").position.y, copies.GetChild(59).position.y);
    }

    [Fact]
    public void Job29_GameState_tells_whether_a_toy_is_opened()
    {
        var state = new GameState();
        // OpenedToys is a non-public instance field, so reflection reaches it to seed an opened
        // toy without going through game flow.
        var opened = (List<int>)typeof(GameState).GetField("OpenedToys", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(state);
        opened.Add(12);

        Assert.True(state.isToyOpened(12));
        Assert.False(state.isToyOpened(13));
    }

    [Fact]
    public void Each_level_has_eight_distinct_toys_of_its_type_and_its_eggs_hold_all_eight()
    {
        for (int level = 0; level < LevelStatus.levelNumber; level++)
        {
            var toys = ToyCollection.instance.getToysByLevel(level);
            Assert.Equal(8, toys.Select(t => t.Id).Distinct().Count());
            Assert.All(toys, t => Assert.Equal(LevelsConf.instance.GetLevelType(level), t.LevelType));

            var eggs = LevelsConf.instance.getLevelEggs(level);
            // Each level's egg list holds 18 entries drawn only from its 8 toys, so ids repeat.
            // Each toy's Level may range from 0 up to the current level index.
            Assert.Equal(18, eggs.Count);
            Assert.Subset(eggs.Select(t => t.Id).ToHashSet(), toys.Select(t => t.Id).ToHashSet());
            Assert.All(eggs, t => Assert.InRange(t.Level, 0, level));
        }
    }

    [Fact]
    public void Every_sprite_and_clip_the_data_and_scripts_name_exists()
    {
        var sprites = new List<string> { "nest", "dark_nest", "open_door", "closed_door", "Yes", "No", "check", "checkoff", "coin", "bonus_coin", "bonus_quote", "egg_4" };
        for (int level = 0; level < LevelStatus.levelNumber; level++)
        {
            var type = LevelsConf.instance.GetLevelType(level);
            sprites.Add("nest_with_egg" + (level + 1));
            sprites.Add(LevelsConf.instance.GetLevelBackgroundImage(level));
            sprites.AddRange(new[] { "_egg", "_egg_1", "_egg_2", "_egg_3" }.Select(s => type + "/" + type + s));
            sprites.AddRange(ToyCollection.instance.getToysByLevel(level).SelectMany(t => new[] { type + "/" + t.ImageName, type + "/" + t.SmallImageName }));
        }
        var clips = new List<string> { "PopStar", "LevelSummary", "OpenDoorSound", "Achievement", "DailyBonus", "BuyNewToy", "unwrap_2", "unwrap_3", "open_egg", "new_toy" };
        clips.AddRange(Enumerable.Range(1, 4).Select(i => "toy_sound_" + i).Concat(Enumerable.Range(1, 10).Select(i => "beep" + i)));

        Assert.All(sprites, s => Assert.NotNull(Resources.Load<Sprite>(s)));
        Assert.All(clips, c => Assert.NotNull(Resources.Load<AudioClip>("Music/" + c)));
    }
}
