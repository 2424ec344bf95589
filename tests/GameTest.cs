using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine and the game's static state as it was at launch.</summary>
public abstract class GameTest
{
    static readonly List<(FieldInfo field, object value)> launchStatics = typeof(MainMenuController).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToList();

    protected GameTest()
    {
        foreach (var (field, value) in launchStatics) field.SetValue(null, value);
        Engine.Reset();
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
    }

    protected static bool Shown(string path) => GameObject.Find(path) != null;
    protected static string TextOf(string path) => GameObject.Find(path).GetComponent<Text>().text;
    protected static string LastUrl => Engine.Lines.LastOrDefault(line => line.StartsWith("url: "));
}
