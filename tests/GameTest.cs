// Each test is a fresh start of the program: the scripts' static state as at load, a new scene from
// the example, and a PlayerPrefs file of its own. The scripts keep static state, so tests run one
// at a time.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly string prefs = Path.GetTempFileName();
    protected MenuManager menu;

    protected GameTest()
    {
        foreach (Type t in typeof(MenuManager).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Console.SetOut(log);
        menu = GameScene.Build(prefs);
    }

    public void Dispose() => File.Delete(prefs);

    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line, log);
    }

    // Sets saved progress as an earlier run of the game would have left it.
    protected void Saved(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    protected void ToLevelList(int world = 1) =>
        Do("wait 8.1", "tap", "call MenuManager playmenu", "call MenuManager Carplay", "call MenuManager mode" + world, "wait 0.2");

    protected void Play(int level = 1)
    {
        ToLevelList((level - 1) / 10 + 1);
        Do("level " + level, "wait 7.1");
    }

    protected int Count(string text) => log.ToString().Split(text).Length - 1;
    protected static Motorcycle_Controller Bike => Motorcycle_Controller.Instance;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected bool Active(string name) => GameScene.objects[name].activeInHierarchy;
}
