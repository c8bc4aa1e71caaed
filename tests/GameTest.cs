/*
 * Base class for xUnit tests that drive the game through text commands and inspect the scene
 * afterwards. Each test instance sends Host output into its own StringWriter, marks a rewarded
 * video as ready and starts the player on a prefs file of its own; Dispose puts console output
 * back and deletes that file. Helpers run command strings in order, find objects by name or
 * slash-separated path, and reach private members by reflection. Host and Player are static and
 * shared, so parallel test runs are turned off.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player on scene 0 with PlayerPrefs in a fresh temporary file, and reads what it printed.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    /// <summary>
    /// A new GUID in the name gives every test instance a separate file, so saved prefs cannot
    /// carry over between tests.
    /// </summary>
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected GameTest()
    {
        Host.Out = output;
        AdNetwork.RewardedVideoReady = true;
        Player.Start(prefs);
    }

    public void Dispose()
    {
        Host.Out = Console.Out;
        File.Delete(prefs);
    }

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Player.Execute(command);
    }

    /// <summary>From the menu, opens level n in the Game scene without the lock check and closes the guide.</summary>
    protected static void StartLevel(int n, bool closeGuide = true)
    {
        Play("wait 2.1", "press SelectLevelManager SelectLevelButtonPressed " + n, "wait 0.2");
        if (closeGuide)
            Play("press GameManager BeginningGuideCloseButtonPressed");
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;

    protected static bool Active(string path)
    {
        string[] names = path.Split('/');
        Transform t = null;
        // Keeps the first root whose name matches the first segment; later roots with the same
        // name are ignored once t is set.
        foreach (GameObject root in Host.Roots)
            t = t ?? (root.name == names[0] ? root.transform : null);
        // Each further segment goes one child level down; a missing child makes t null and ends
        // the loop, so "Canvas/Panel/X" is false when Panel is absent.
        for (int i = 1; i < names.Length && t != null; i++)
            t = t.Find(names[i]);
        return t != null && t.gameObject.activeInHierarchy;
    }

    protected static GameManager Manager => Find("GameManager").GetComponent<GameManager>();
    protected static LevelManager Level => Find("GameManager").GetComponent<LevelManager>();

    /// <summary>
    /// A missing name makes the lookup return null and throw; private members of base classes are
    /// not found, and an overloaded method name throws as ambiguous.
    /// </summary>
    protected static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

    protected static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    protected static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
