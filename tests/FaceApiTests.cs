/*
 * Drives the face-swap scene against a local HTTP service started by World.StartServer and checks
 * the head built under FaceParent. That head is one face bundle plus four part bundles, all named
 * after the photo that was matched. Three tests go through the scene by a click, a screen capture
 * or a GetFaceData message. One test drives JsonDataRead directly and checks the record file it
 * writes. Two tests call FaceplusplusDataHandle to check how records are parsed into box-relative
 * points and how each facial feature's distance score is computed.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Face swap through the face-recognition web API's stand-in.</summary>
public class FaceApiTests
{
    static readonly string[] Parts = { "Eye", "Eyebrow", "Mouth", "Nose" };

    /// <summary>
    /// A finished head is exactly one face bundle under FaceParent, holding the four part bundles
    /// of the same photo, and CurrentFace no longer exists. The part names are sorted before
    /// comparing, so the order the parts are attached in is not checked.
    /// </summary>
    static void AssertHead(string photo)
    {
        Assert.Equal(new[] { "Face/" + photo + "_lianxing.assetbundle" }, World.Children("FaceParent"));
        Assert.Equal(new[] { "Eye/" + photo + "_yanjing.assetbundle", "Eyebrow/" + photo + "_meimao.assetbundle", "Mouth/" + photo + "_zui.assetbundle", "Nose/" + photo + "_bizi.assetbundle" },
            World.Children("Face/" + photo + "_lianxing.assetbundle").OrderBy(n => n).ToArray());
        Assert.Null(GameObject.Find("CurrentFace"));
    }

    [Fact]
    public void SwapButtonShowsTheNextPhotoAndAssemblesItsHead()
    {
        World.StartServer();
        // The plain picture is written as t001.jpg before the scene is built, so the first photo
        // shown has no face in it.
        World.Start(prepare: data => File.WriteAllBytes(data + "/StreamingAssets/t001.jpg", World.Plain()));
        Engine.Step();
        Engine.Click(100, 100);
        Engine.Step(1);
        // A faceless photo logs the failure message, builds no head and leaves CurrentFace in
        // place.
        Assert.Contains("识别失败", World.log.ToString());
        Assert.Empty(World.Children("FaceParent"));
        Assert.NotNull(GameObject.Find("CurrentFace"));

        // The next click moves on to t002, saves the shown picture as mb_photo.png in persistent
        // data and builds t002's head.
        Engine.Click(100, 100);
        Engine.Step(1);
        Assert.Equal("t002", World.Get<UITexture>("UserImage").mainTexture.name);
        Assert.True(File.Exists(Application.persistentDataPath + "/mb_photo.png"));
        AssertHead("t002");

        // Clicked again while the last photo's parts load (2 frames on) or its reply waits to be
        // read (1 frame on): only the newest head is built.
        for (int frames = 2; frames > 0; frames--)
        {
            Engine.Click(100, 100);
            for (int i = 0; i < frames; i++) Engine.Step();
            Engine.Click(100, 100);
            Engine.Step(1);
            // The expected head is taken from whatever photo is shown after the second click, so
            // the first click's head must have been dropped.
            AssertHead(World.Get<UITexture>("UserImage").mainTexture.name);
        }
    }

    [Fact]
    public void ScreenCaptureMatchesTheStretchedPictureAndReplacesTheLastHead()
    {
        World.StartServer();
        World.Start();
        // AssertHead allows only one child under FaceParent, so t005's capture must remove t003's
        // head rather than add beside it.
        foreach (string photo in new[] { "t003", "t005" })
        {
            Engine.SetScreen(File.ReadAllBytes(World.Streaming + "/" + photo + ".jpg"));
            GameObject.Find("FaceSwap").SendMessage("ScreenCapture");
            Engine.Step(1);
            AssertHead(photo);
        }
        // A plain screen leaves FaceParent empty and CurrentFace in place.
        Engine.SetScreen(World.Plain());
        GameObject.Find("FaceSwap").SendMessage("ScreenCapture");
        Engine.Step(1);
        Assert.Empty(World.Children("FaceParent"));
        Assert.NotNull(GameObject.Find("CurrentFace"));
    }

    [Fact]
    public void RecordWritesTheBoxThenThePoints()
    {
        World.StartServer();
        World.Start();
        // The record is deleted first, so the file read below can only have been written by this
        // upload.
        File.Delete(World.Streaming + "/Face++Data/t003.txt");
        JsonDataRead reader = MonoSingleton<JsonDataRead>.Instance;
        reader.StartCoroutine(reader.FaceTokenV3POST(File.ReadAllBytes(World.Streaming + "/t003.jpg"), "t003.jpg", true));
        Engine.Step(1);
        Assert.True(reader.IsFace());
        reader.ParseFaceTokenV3();
        // The text may begin with a byte order mark, which is trimmed so the first number compares
        // equal.
        string[] record = File.ReadAllText(World.Streaming + "/Face++Data/t003.txt").Trim('\uFEFF').Split(' ');
        // t003's face is an ellipse centred at (150, 100) with radii 35 and 50: left, top, width, height.
        Assert.Equal(new[] { "115", "50", "71", "101" }, record.Take(4).ToArray());
        // 172 is the 4 box numbers plus 84 points of two coordinates each. The box values are left
        // 150−35, top 100−50, width 2×35+1 and height 2×50+1.
        Assert.Equal(172, record.Length);

        // An upload that is not an image makes IsFace false, so the earlier face result is not
        // kept.
        reader.StartCoroutine(reader.FaceTokenV3POST(Encoding.UTF8.GetBytes("no image"), "x.png", true));
        Engine.Step(1);
        Assert.False(reader.IsFace());
    }

    [Fact]
    public void V2ClientFindsTheFaceThenItsLandmarks()
    {
        World.StartServer();
        World.Start();
        Engine.Click(100, 100);
        Engine.Step(1);
        // Running twice checks that the second run replaces the data instead of adding to it: one
        // face position, one landmark set and one photo's points in the record.
        for (int run = 0; run < 2; run++)
        {
            GameObject.Find("FaceSwap").SendMessage("GetFaceData");
            Engine.Step(1);
        }
        FaceJsonData data = SingletonProvider<FaceJsonData>.Instance;
        FacePosition face = data.faceJson.facePosition.Single();
        // The expected value treats t001's face centre, x = 100, as a percentage of a 320-pixel
        // width: 100 × 100 / 320 = 31.25, checked to whole units.
        Assert.Equal(100f * 100 / 320, face.center.x, 0);
        Assert.Single(data.faceLandmark.landmark);
        Assert.NotEqual(0, data.faceLandmark.landmark[0].nose_tip.x);
        // Each upload starts a fresh list: 84 points of this photo alone.
        Assert.Equal(168, File.ReadAllText(World.Streaming + "/Face++Data/t001.txt").Trim('\uFEFF').Split(' ').Length);
    }

    [Fact]
    public void RecordsBecomeBoxRelativePointsOrNull()
    {
        World.Start();
        FaceplusplusDataHandle handle = FaceplusplusDataHandle.Instance;
        // LoadFaceInfo returns a nullable value, which is null on the failures checked below.
        FaceInfo info = handle.LoadFaceInfo(World.Streaming + "/Face++Data/t000.txt").Value;
        string[] record = File.ReadAllText(World.Streaming + "/Face++Data/t000.txt").Trim('\uFEFF').Split(' ');
        Assert.Equal(84, info.trans.Length);
        // Each point is made relative to the box: (x − left) / width. Index 4 is point 0's x, and
        // index 171 = 4 + 83×2 + 1 is point 83's y.
        Assert.Equal((float.Parse(record[4]) - float.Parse(record[0])) / float.Parse(record[2]), info.trans[0].x, 5);
        Assert.Equal((float.Parse(record[171]) - float.Parse(record[1])) / float.Parse(record[3]), info.trans[83].y, 5);

        // A missing file, an empty string, a box alone and a box with a single extra number all
        // give null.
        Assert.Null(handle.LoadFaceInfo(World.Streaming + "/Face++Data/none.txt"));
        Assert.Null(handle.LoadFaceInfoFromStr(""));
        Assert.Null(handle.LoadFaceInfoFromStr("1 2 3 4 5"));
        Assert.Null(handle.LoadFaceInfoFromStr("1 2 3 4"));
    }

    [Fact]
    public void SimilarityIsZeroForTheSameFaceTheDistanceSumOtherwise()
    {
        FaceplusplusDataHandle handle = FaceplusplusDataHandle.Instance;
        Trans[] a = new Trans[84];
        Trans[] b = new Trans[84];
        // Equal arrays score 0 in every feature.
        Assert.Equal(0, handle.GetLikeInfoByMouth(a, b));
        // Measured from a's zero points, b[0] lies at distance √(0.09+0.16) = 0.5 and b[47] at
        // √(0.36+0.64) = 1.0.
        b[0] = new Trans { x = 0.3f, y = 0.4f };
        b[47] = new Trans { x = 0.6f, y = 0.8f };
        // The face frame counts only point 0 and the eyes only point 47; neither point falls in
        // the nose or eyebrow ranges.
        Assert.Equal(0.5, handle.GetLikeInfoByFaceFrame(a, b), 5);
        Assert.Equal(1.0, handle.GetLikeInfoByEye(a, b), 5);
        Assert.Equal(0, handle.GetLikeInfoByNose(a, b));
        Assert.Equal(0, handle.GetLikeInfoByEyebrow(a, b));
        // An array shorter than 84 scores −1. With 68 points the mouth always scores −1.
        Assert.Equal(-1, handle.GetLikeInfoByFaceFrame(a, new Trans[83]));
        Assert.Equal(-1, handle.GetLikeInfoByMouth(new Trans[68], new Trans[68]));
    }
}
