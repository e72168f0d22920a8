using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A head from a photo through the key-point library's stand-in.</summary>
public class KeyPointTests
{
    static void AssertHead(string photo)
    {
        string face = "Face/" + photo + "_lianxing.assetbundle";
        Assert.Equal(new[] { face }, World.Children("FaceParent"));
        // Key-point records hold 68 points, too few for the mouth's range (69 to 83): every record
        // scores -1 there, and the first one listed keeps the mouth.
        Assert.Equal(new[] { "Eye/" + photo + "_yanjing.assetbundle", "Eyebrow/" + photo + "_meimao.assetbundle", "Mouth/t000_zui.assetbundle", "Nose/" + photo + "_bizi.assetbundle" },
            World.Children(face).OrderBy(n => n).ToArray());
        Assert.Null(GameObject.Find("CurrentFace"));
    }

    /// <summary>WindowsEditor initialises the library at Start; Android needs none and goes through BodyManager.</summary>
    [Theory]
    [InlineData(RuntimePlatform.WindowsEditor, "t002")]
    [InlineData(RuntimePlatform.Android, "t005")]
    public void PhotoIsMatchedOnBothPlatforms(RuntimePlatform platform, string photo)
    {
        World.Start(platform);
        Engine.Step();
        Assert.Equal(platform == RuntimePlatform.WindowsEditor, World.log.ToString().Contains("FKP_Initialize 成功"));
        GameObject.Find("SimpleFaceData").SendMessage("InitFKPImagePath", World.Streaming + "/" + photo + ".jpg");
        Engine.Step(1);
        AssertHead(photo);
    }

    [Fact]
    public void FirstPhotoWithNoRecordUnder10TakesTheClosest()
    {
        // t000, the only record, with a 1 x 1 box: its points lie far from every photo's.
        World.Start(prepare: data =>
        {
            File.WriteAllText(data + "/Resources/FaceData/mainFace.txt", "t000");
            string path = data + "/Resources/FaceData/t000.txt";
            string[] record = File.ReadAllText(path).Split(' ');
            record[2] = record[3] = "1";
            File.WriteAllText(path, string.Join(" ", record));
        });
        Engine.Step();
        GameObject.Find("SimpleFaceData").SendMessage("InitFKPImagePath", World.Streaming + "/t002.jpg");
        Engine.Step(1);
        AssertHead("t000");
    }

    [Fact]
    public void NoFaceOrNoImageMatchesNothing()
    {
        World.Start(prepare: data => Directory.Delete(data + "/StreamingAssets/DLLData", true));
        Engine.Step();
        Assert.Contains("FKP_Initialize 失败", World.log.ToString());
        string plain = Application.persistentDataPath + "/plain.jpg";
        File.WriteAllBytes(plain, World.Plain());
        foreach (string photo in new[] { plain, Application.persistentDataPath + "/config/faceConfig.json" })
        {
            GameObject.Find("SimpleFaceData").SendMessage("InitFKPImagePath", photo);
            Engine.Step(1);
            Assert.Empty(World.Children("FaceParent"));
            Assert.NotNull(GameObject.Find("CurrentFace"));
        }
        Assert.Contains("算法执行失败", World.log.ToString());
    }

    [Fact]
    public void FaceDataIsTheBoxCornersThen68Points()
    {
        World.Start();
        var fkp = new FKPClassPC();
        fkp.InitFKPImagePath(World.Streaming + "/t001.jpg");
        string[] data = fkp.GetFaceData().Split(' ');
        // t001's face is an ellipse centred at (100, 110) with radii 45 and 60.
        Assert.Equal(new[] { "55", "50", "146", "171" }, data.Take(4).ToArray());
        Assert.Equal(140, data.Length);

        fkp.InitFKPImagePath(Application.persistentDataPath + "/config/faceConfig.json");
        Assert.Null(fkp.GetFaceData());
        File.WriteAllBytes(Application.persistentDataPath + "/plain.jpg", World.Plain());
        fkp.InitFKPImagePath(Application.persistentDataPath + "/plain.jpg");
        Assert.Null(fkp.GetFaceData());
    }
}
