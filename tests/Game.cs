using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenriZo.GameLogic;

/// <summary>Plays the game as host/ does: its scenes, its typed commands, the engine's frame loop.</summary>
static class Game
{
    public static StringWriter Output = new StringWriter();

    static Game() => Scenes.Register();

    /// <summary>A first install with these saved values, then the scene (if any) loaded and its first frame run.</summary>
    public static void Start(string scene, params (string key, object value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, (string)value);
        }
        StartLevelScreen.prevOpenToysCount = -1;
        Output = new StringWriter();
        Console.SetOut(Output);
        if (scene != null) Load(scene);
    }

    /// <summary>Loads another scene in the same run, keeping what is saved.</summary>
    public static void Load(string scene)
    {
        Engine.Start(scene);
        Engine.Frame();
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    public static GameObject Find(string path) => Program.Find(path);
    public static string Text(string path) => Find(path).GetComponent<Text>().text;
    public static string Sprite(string path) => Find(path).GetComponent<Image>().sprite?.name;
    public static bool Active(string path) => Find(path).activeInHierarchy;
    public static string Scene => SceneManager.GetActiveScene().name;
    public static string[] Loaded => Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();
    public static bool Playing(string path) => Find(path).GetComponent<Animation>().isPlaying;

    public static GameStatus Status => (GameStatus)new MySerialization().LoadObjFromUserPref(GameConsts.PrefGameStatusKey);

    /// <summary>Saves a game status of so many levels: the first ones completed, the next one open, these toys opened.</summary>
    public static void SaveStatus(int completedLevels, IEnumerable<int> openToys, int levels = LevelStatus.levelNumber)
    {
        var status = new GameStatus { openToysIds = openToys.ToList() };
        for (int i = 0; i < levels; i++)
            status.levelsInfo.Add(new Level { status = i < completedLevels ? LevelStatus.statusComplete : i == completedLevels ? LevelStatus.statusOpen : LevelStatus.statusClose });
        new MySerialization().SaveObjToUserPref(GameConsts.PrefGameStatusKey, status);
    }

    /// <summary>Unwraps the big egg as a player does with key A, until the next egg comes up.</summary>
    public static void Unwrap()
    {
        for (int i = 0; i < 7; i++) Do("key A");
        Engine.Run(0.4f);
    }

    public static IEnumerable<int> Toys(int first, int count) => Enumerable.Range(first, count);
}
