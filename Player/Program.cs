// The Player: starts the game headless and reads commands from standard input, a line each; after each
// it steps one second of game time. See the README for the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        // The first argument, when given, must name a RuntimePlatform exactly; any other name
        // throws before anything is set up.
        RuntimePlatform platform = args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.WindowsEditor;
        Host.Setup(Host.DataFolder, platform);
        Host.BuildScene();
        // One second is stepped before input is read, so the scene's start-up runs first.
        Engine.Step(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Anything after a '#' is a comment and is dropped, which also leaves a comment-only
            // line empty.
            line = line.Split('#')[0];
            // At most four words are made, so the last keeps its spaces: "send Face Method a b"
            // gives the argument "a b".
            string[] word = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0) continue;
            if (word[0] == "quit") break;
            Console.WriteLine("> " + line.Trim());
            // A failing command, such as one with too few words, only prints its message; the loop
            // goes on and the second is still stepped.
            try
            {
                Run(word);
            }
            catch (Exception e)
            {
                Console.WriteLine("Player: " + e.Message);
            }
            Engine.Step(1);
        }
        // The per-process APK that Setup made is removed at quit or at the end of input.
        File.Delete(Application.dataPath);
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same in every locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Run(string[] word)
    {
        switch (word[0])
        {
            case "click": Engine.Click(Number(word[1]), Number(word[2])); break;
            case "drag": Engine.Drag(Number(word[1])); break;
            case "send":
                GameObject target = GameObject.Find(word[1]);
                if (target == null) Console.WriteLine("Player: no object " + word[1]);
                else target.SendMessage(word[2], word.Length > 3 ? word[3] : null);
                break;
            case "screen": Engine.SetScreen(File.ReadAllBytes(word[1])); break;
            case "record": Record(word[1]); break;
            case "wait": Engine.Step(Number(word[1])); break;
            case "scene":
                // Only root objects are printed here; Print then descends into their children.
                foreach (GameObject go in Engine.sceneObjects.Where(g => g.transform.parent == null)) Print(go.transform, "");
                break;
            default: Console.WriteLine("Player: commands are click X Y, drag DX, send OBJECT METHOD [ARG], screen PATH, record PATH, wait SECONDS, scene, quit"); break;
        }
    }

    /// <summary>Writes a photo's record into StreamingAssets/Face++Data through the face service.</summary>
    static void Record(string path)
    {
        JsonDataRead reader = MonoSingleton<JsonDataRead>.Instance;
        // The coroutine is started, and one second is stepped so the request can finish before the
        // result is checked.
        reader.StartCoroutine(reader.FaceTokenV3POST(File.ReadAllBytes(path), Path.GetFileName(path), true));
        Engine.Step(1);
        // The record is parsed only when a face was found.
        if (reader.IsFace()) reader.ParseFaceTokenV3();
    }

    static void Print(Transform t, string indent)
    {
        Quaternion r = t.rotation;
        Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " " + t.position
            + " rotation " + Round(r.x, r.y, r.z, r.w) + " "
            + string.Join(", ", t.gameObject.GetComponents<Component>().Select(c => c.GetType().Name + State(c))));
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), indent + "  ");
    }

    /// <summary>
    /// Each value is rounded to three decimals: 0.70710677 prints as 0.707.
    /// </summary>
    static string Round(params float[] values) { return "(" + string.Join(", ", values.Select(v => Math.Round(v, 3))) + ")"; }

    /// <summary>What a screen or a speaker would show of a component.</summary>
    static string State(Component c)
    {
        switch (c)
        {
            case Camera camera:
                Rect rect = camera.rect;
                return " [rect " + Round(rect.x, rect.y, rect.width, rect.height) + ", size " + Math.Round(camera.orthographicSize, 3)
                    + (camera.enabled ? ", enabled]" : ", disabled]");
            case AudioSource audio:
                // A clip's name is shown only while it plays.
                return audio.isPlaying ? " [playing " + audio.clip.name + "]" : "";
            case SkinnedMeshRenderer skin:
                // Only weights that are not zero are listed, sorted by index, as in "shape 2 =
                // 50".
                var weights = skin.blendShapeWeights.Where(w => w.Value != 0).OrderBy(w => w.Key).Select(w => "shape " + w.Key + " = " + w.Value);
                return weights.Any() ? " [" + string.Join(", ", weights) + "]" : "";
            default:
                return "";
        }
    }
}
