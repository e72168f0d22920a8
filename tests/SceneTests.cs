/*
 * Covers four small scene behaviours: the face's blink timing, the cloth taking the body's bones,
 * drag-to-turn, and the viewport camera fitted between two marker objects. It also checks that
 * Test logs MD5 and SHA-1 hashes of the head-model bundles and logs failure or success when
 * loading the cloth config. Every test starts a fresh scene with World.Start and advances it with
 * Engine.Step.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

/// <summary>The scene's small jobs: the blinking face, drag-to-turn, the viewport camera and Test.</summary>
public class SceneTests
{
    [Fact]
    public void FaceBlinksAfterTwoSecondsThenEveryThree()
    {
        World.Start();
        SkinnedMeshRenderer face = World.Get<SkinnedMeshRenderer>("Face");
        var closed = new System.Collections.Generic.List<float>();
        var opened = new System.Collections.Generic.List<float>();
        float weight = 0;
        while (Time.time < 6)
        {
            Engine.Step();
            float now = face.GetBlendShapeWeight(0);
            // A change to weight 100 is a close and any other change an open, each stamped with
            // the time.
            if (now != weight) (now == 100 ? closed : opened).Add(Time.time);
            weight = now;
        }
        // Within 6 seconds the eyes close at about 2 s and again 3 s later, each time reopening
        // 0.15 to 0.2 s after closing.
        Assert.Equal(2, closed.Count);
        Assert.InRange(closed[0], 2f, 2.1f);
        Assert.InRange(closed[1] - closed[0], 2.99f, 3.01f);
        Assert.InRange(opened[0] - closed[0], 0.15f, 0.2f);

        // Stepping on after the face object is destroyed must log no error.
        Object.Destroy(face.gameObject);
        Engine.Step(4);
        Assert.DoesNotContain("Error", World.log.ToString());
    }

    [Fact]
    public void BodyTakesItsBonesAndTurnsOnlyWhileDragged()
    {
        World.Start();
        Engine.Step();
        SkinnedMeshRenderer body = World.Get<SkinnedMeshRenderer>("Body");
        SkinnedMeshRenderer cloth = World.Get<SkinnedMeshRenderer>("Cloth");
        // After the first frame the cloth shares the body's bone list and root bone.
        Assert.Equal(body.bones, cloth.bones);
        Assert.Same(body.rootBone, cloth.rootBone);

        Transform t = GameObject.Find("Body").transform;
        // A drag of 30 turns the body only about y, leaving x at zero. A further second with no
        // drag leaves the rotation unchanged.
        Engine.Drag(30);
        Quaternion turned = t.rotation;
        Assert.True(turned.y < 0, "a drag to the right turns the body left about y");
        Assert.Equal(0, turned.x, 5);
        Engine.Step(1);
        Assert.Equal(turned, t.rotation);
    }

    [Fact]
    public void ViewportFollowsItsMarkersAndIsOffWhileTopLeftIsHidden()
    {
        World.Start();
        Engine.Step();
        Camera cam = World.Get<Camera>("Viewport");
        // Markers at (-2, 2) and (2, -2) seen by a camera of size 5 on 1280 x 720: 72 pixels a unit.
        Assert.Equal(new Rect(496f / 1280, 216f / 720, 288f / 1280, 288f / 720), cam.rect);
        // The orthographic size equals the rect height, 288/720 = 0.4.
        Assert.Equal(288f / 720, cam.orthographicSize, 5);
        Assert.True(cam.enabled);

        GameObject.Find("TopLeft").SetActive(false);
        Engine.Step();
        Assert.False(cam.enabled);
    }

    [Fact]
    public void TestLogsHeadModelHashesAndLoadsClothConfig()
    {
        World.Start();
        Engine.Step();
        string file = Path.Combine(World.Streaming, "HeadModel/Nose/t003_bizi.assetbundle");
        // The hex is lowercased to match the logged hashes.
        string md5 = System.Convert.ToHexString(MD5.HashData(File.ReadAllBytes(file))).ToLower();
        string sha1 = System.Convert.ToHexString(SHA1.HashData(File.ReadAllBytes(file))).ToLower();
        Assert.Contains("file name = t003_bizi.assetbundle************ file madf = " + md5, World.log.ToString());
        Assert.Contains("file name = t003_bizi.assetbundle************ file sha1str = " + sha1, World.log.ToString());
        Assert.Equal(30, World.log.ToString().Split('\n').Count(l => l.Contains("file madf")));

        // Persistent data holds no clothConfig.json at first, so the load error is logged. After
        // an empty data list is written there, the load succeeds.
        GameObject.Find("Test").SendMessage("loadResource");
        Engine.Step(1);
        Assert.Contains("加载json文件错误!", World.log.ToString());
        File.WriteAllText(Application.persistentDataPath + "/clothConfig.json", "{\"data\": []}");
        GameObject.Find("Test").SendMessage("loadResource");
        Engine.Step(1);
        Assert.Contains("加载json文件成功!", World.log.ToString());
    }
}
