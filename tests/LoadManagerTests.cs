/*
 * Checks that loadResource dresses Body from the cloth and face configs and plays the music clips
 * in a loop. Missing or unparsable configs are logged, and then no music plays. A third test takes
 * a photo of the screen with CarmeToPhoto, saves it as photo.jpg and builds the matching head.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadManagerTests
{
    [Fact]
    public void LoadResourceDressesTheBodyAndLoopsTheMusic()
    {
        World.Start();
        Engine.Step();
        GameObject.Find("LoadManager").SendMessage("loadResource");
        Engine.Step(0.2f);
        BodyDress dress = World.Get<BodyDress>("Body");
        // The cloth list has three entries and the face list two.
        Assert.Equal(3, dress._maxIndex);
        Assert.Equal(3, dress.cloths.Length);
        Assert.Equal(2, dress._maxFaceIndex);
        Assert.Equal("face1.assetbundle", dress.faceData[1].face);
        // Cloth and face each call DressNext once: the cloth list moves twice, the face list once.
        Assert.Equal(new[] { "cloth1", "eye0", "face0", "mouth0", "nose0", "shoe1" },
            World.Children("Body").Where(n => n != "Hips" && n != "Cloth" && n != "Face").OrderBy(n => n).ToArray());

        AudioSource audio = World.Get<AudioSource>("LoadManager");
        var played = new System.Collections.Generic.List<string>();
        // A clip is recorded only when its name differs from the last one recorded. Playback
        // starts at music1 and wraps to music0 after the third clip.
        while (played.Count < 4)
        {
            if (audio.clip != null && (played.Count == 0 || played.Last() != audio.clip.name)) played.Add(audio.clip.name);
            Engine.Step();
        }
        Assert.Equal(new[] { "music1", "music2", "music0", "music1" }, played);
    }

    [Fact]
    public void MissingOrBadConfigsAreLoggedAndNothingPlays()
    {
        World.Start(prepare: data =>
        {
            // With the music config gone, its load error is logged.
            File.Delete(data + "/PersistentData/config/musicConfig.json");
            // The index is given as a string, so the face config's JSON fails to parse.
            File.WriteAllText(data + "/PersistentData/config/faceConfig.json", "{\"data\": [{\"index\": \"one\"}]}");
        });
        Engine.Step();
        GameObject.Find("LoadManager").SendMessage("loadResource");
        Engine.Step(3);
        Assert.Contains("加载musicjson文件错误!", World.log.ToString());
        Assert.Contains("解析JSON文件发生异常", World.log.ToString());
        Assert.Null(World.Get<AudioSource>("LoadManager").clip);
    }

    [Fact]
    public void PhotoOfTheScreenEndsInAHead()
    {
        World.Start();
        // The screen is resized to 320 × 240 before the capture is taken.
        Screen.width = 320;
        Screen.height = 240;
        Engine.SetScreen(File.ReadAllBytes(World.Streaming + "/t003.jpg"));
        Engine.Step();
        GameObject.Find("LoadManager").SendMessage("CarmeToPhoto");
        Engine.Step(1);
        Assert.True(File.Exists(Application.persistentDataPath + "/photo.jpg"));
        Assert.Equal(new[] { "Face/t003_lianxing.assetbundle" }, World.Children("FaceParent"));
    }
}
