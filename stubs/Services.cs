// Stand-in for Unity's engine services that the scripts call: Time, WaitForSeconds, Input, Camera, the devices
// (AudioSource prints what it plays; Animation and MeshRenderer only hold state), Debug, Application, scenes and PlayerPrefs.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds since the first frame.</summary>
        public static float time => (float)Host.time;
        public static float deltaTime => Host.FrameTime * timeScale;
        public static float timeScale { get; set; } = 1f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static Vector3 mousePosition => Host.mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && Host.mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && Host.mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && Host.mouseUp;
        public static bool GetKeyDown(KeyCode key) => Host.keyDown == key;
    }

    /// <summary>An orthographic camera looking along +z: a screen point is a world (x, y).</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                    if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera camera)
                        return camera;
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position + new Vector3(position.x, position.y, 0f), Vector3.forward);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        public void Play() => Host.Out.WriteLine("sound: " + (clip ? clip.name : "none") + (mute ? " (muted)" : ""));
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Sprite : Object { }

    public static class Debug
    {
        public static void Log(object message) => Host.Out.WriteLine("log: " + message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Host.Out.WriteLine("open: " + url);
    }

    public class AsyncOperation
    {
        internal int scene;

        /// <summary>Stops at exactly 0.9 until allowSceneActivation is set, then the scene opens at the next frame.</summary>
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>Typed values kept in memory and written to one file by Save; the file is read back by Host.Reset.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        internal static void Open(string file)
        {
            path = file;
            values.Clear();
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] part = line.Split('\t');
                if (part.Length != 3)
                    continue;
                values[part[1]] = part[0] == "int" ? int.Parse(part[2], CultureInfo.InvariantCulture)
                    : part[0] == "float" ? float.Parse(part[2], CultureInfo.InvariantCulture) : (object)part[2];
            }
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add((pair.Value is int ? "int" : pair.Value is float ? "float" : "string") + "\t" + pair.Key + "\t"
                    + string.Format(CultureInfo.InvariantCulture, "{0:R}", pair.Value));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, lines);
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        /// <summary>A key of another type reads as the default, as in Unity.</summary>
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0f;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads take effect at the start of the next frame; scenes are the ones added to Host, by name or build index.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;

        public static void LoadScene(string sceneName) => LoadScene(Host.scenes.FindIndex(s => s.name == sceneName));

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation load = new AsyncOperation { scene = Host.scenes.FindIndex(s => s.name == sceneName) };
            Host.loads.Add(load);
            return load;
        }
    }
}
