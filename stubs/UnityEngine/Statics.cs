// Stand-in for Unity's static services (Application, Time, Screen, Input, GUI, Random, Debug) and its
// attributes. The host sets Application's paths and platform and the screen's size.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

    public static class Application
    {
        public static string streamingAssetsPath { get; set; }
        public static string persistentDataPath { get; set; }
        public static string dataPath { get; set; }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
    }

    /// <summary>Game time: a fixed step of 1/30 s a frame.</summary>
    public static class Time
    {
        public static float deltaTime { get { return 1f / 30; } }
        public static float time { get { return (float)(Engine.frame / 30.0); } }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Input
    {
        public static bool GetMouseButton(int button) { return button == 0 && Engine.mouseHeld; }
        public static float GetAxis(string axisName) { return axisName == "Mouse X" ? Engine.mouseX : 0; }
    }

    public static class GUI
    {
        /// <summary>True in the OnGUI of the frame in which a click fell inside the rect.</summary>
        public static bool Button(Rect position, string text)
        {
            return Engine.click.HasValue && position.Contains(Engine.click.Value);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}

// Test.cs imports these two namespaces; nothing in them is called.
namespace UnityEngine.SceneManagement { internal static class SceneManager { } }
namespace UnityEngine.UI { internal static class Graphic { } }
