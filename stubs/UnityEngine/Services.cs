/*
 * Stand-in for the Unity engine's static services: not Unity's code. Time, input, screen,
 * scenes, saved preferences, the immediate-mode GUI and the debug helpers, with only the members
 * the game calls. Nothing is drawn or heard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        public static float smoothDeltaTime
        {
            // Unsmoothed here: the engine's frame time scaled by timeScale; Unity smooths
            // deltaTime over recent frames.
            get { return Engine.FrameTime * timeScale; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)Engine.levelTime; }
        }
    }

    public enum KeyCode
    {
        Return,
        Escape,
        Space
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.pressed.Contains(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Engine.pressed.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            // A name never set gives 0 here; Unity throws for an axis not set up in its input
            // settings.
            Engine.axes.TryGetValue(axisName, out float value);
            return value;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed sizes here; Unity reports the current screen or window size.
            get { return 800; }
        }

        public static int height
        {
            get { return 600; }
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.HasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output here; Unity sends it to its console and log.
            Console.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    /// <summary>Saved in a file under the user's local application-data folder.</summary>
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program", "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            Values.TryGetValue(key, out int value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Writes the file on every change; Unity keeps changes in memory until Save is called
            // or the application quits.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>A button is clicked when the host pressed its label for this frame; a text
    /// field shows what the host typed.</summary>
    public static class GUILayout
    {
        public static void Label(string text)
        {
        }

        public static string TextField(string text)
        {
            return Engine.typed ?? text;
        }

        public static bool Button(string text)
        {
            return Engine.pressed.Contains(text);
        }

        public static void Space(float pixels)
        {
        }
    }

    public static class Mathf
    {
        public static float Abs(float value)
        {
            return Math.Abs(value);
        }

        public static int RoundToInt(float value)
        {
            return (int)Math.Round(value);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        /// <summary>1 for zero and above, -1 below.</summary>
        public static float Sign(float value)
        {
            return value >= 0 ? 1 : -1;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>Leaves out max.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Destroys the scene's objects, then the host's builder for that index builds
        /// the next one.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
        }
    }
}
