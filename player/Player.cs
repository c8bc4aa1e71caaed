// The host's part: starts the game on scene 0 and turns typed commands into button clicks, mouse and key input,
// and frames; `show` prints the active objects. It calls no game code itself but for `press`.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    static void Main()
    {
        Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".can-knockdown", "PlayerPrefs.txt"));
        string line;
        while ((line = Console.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>Clears the engine, keeps PlayerPrefs in prefsPath, adds the four scenes and opens scene 0.</summary>
    public static void Start(string prefsPath)
    {
        Host.Reset(prefsPath);
        Scenes.Add();
        SceneManager.LoadScene(0);
        Host.Frame();
    }

    public static void Execute(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float F(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
        switch (word.FirstOrDefault())
        {
            case "press":
                Press(word[1], word[2], word.Length > 3 ? string.Join(" ", word.Skip(3)) : null);
                Host.Frame();
                break;
            case "swipe":
                Swipe(new Vector3(F(1), F(2), 0f), new Vector3(F(3), F(4), 0f), F(5));
                break;
            case "key":
                Host.PressKey(Enum.Parse<KeyCode>(word[1]));
                Host.Frame();
                break;
            case "wait":
                Host.Run(F(1));
                break;
            case "show":
                foreach (GameObject root in Host.Roots.Where(o => o.activeInHierarchy))
                    Show(root.transform, "");
                break;
            case null:
                break;
            default:
                Host.Out.WriteLine("commands: press OBJECT METHOD [ARG] | swipe X1 Y1 X2 Y2 SECONDS | key Escape | wait SECONDS | show");
                break;
        }
    }

    /// <summary>A button click: METHOD on the active object named OBJECT, or on one of its components.</summary>
    static void Press(string objectName, string methodName, string argument)
    {
        GameObject go = GameObject.Find(objectName);
        (object target, MethodInfo method) = go == null ? default : new object[] { go }.Concat(go.GetComponents<Component>())
            .Select(t => (t, Method(t, methodName, argument))).FirstOrDefault(found => found.Item2 != null);
        if (method == null)
        {
            Host.Out.WriteLine("no active object " + objectName + " with " + methodName);
            return;
        }
        object[] args = argument == null ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Host.Out.WriteLine("exception in " + methodName + ": " + e.InnerException);
        }
    }

    static MethodInfo Method(object target, string name, string argument) =>
        target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (argument == null ? 0 : 1));

    /// <summary>Mouse down at from, dragged straight, released at to after the given seconds.</summary>
    static void Swipe(Vector3 from, Vector3 to, float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / Host.FrameTime));
        Host.SetMouse(from, true, true, false);
        Host.Frame();
        for (int i = 1; i < frames; i++)
        {
            Host.SetMouse(from + (to - from) * ((float)i / frames), false, true, false);
            Host.Frame();
        }
        Host.SetMouse(to, false, false, true);
        Host.Frame();
    }

    static void Show(Transform t, string indent)
    {
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Button button = t.GetComponent<Button>();
        Host.Out.WriteLine(indent + t.name + (t.gameObject.tag == "Untagged" ? "" : " [" + t.gameObject.tag + "]") + " " + t.position
            + (text != null ? " \"" + text.text.Replace("\n", " ") + "\"" : "")
            + (image != null ? " sprite " + (image.sprite ? image.sprite.name : "none") + string.Format(CultureInfo.InvariantCulture, " fill {0:0.00}", image.fillAmount) : "")
            + (button != null && !button.interactable ? " (disabled)" : ""));
        foreach (Transform child in t)
            if (child.gameObject.activeSelf)
                Show(child, indent + "  ");
    }
}
