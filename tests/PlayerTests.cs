using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void PlayerRunsTypedCommandsOnItsScene()
    {
        Engine.Reset(); // as in a fresh process: no other test's scene or screen size
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("send StorageSlot OnClick   # the cursor takes the axe\nsend Nobody OnClick\nfly\nscene\nquit\n"));
        typeof(Host).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        string log = output.ToString();
        Assert.Contains("> send StorageSlot OnClick\nStorageSlot shows nothing", log);
        Assert.Contains("Player: no object Nobody", log);
        Assert.Contains("Player: commands are", log);
        Assert.Contains("  Hand (0, 0, 0) rotation (0, 0, 0, 1) Transform, InvAttachmentPoint\n    sword (0, 0, 0) rotation (0, 0, 0, 1) Transform, MeshRenderer", log);
        // The viewport camera's rect spans TopLeft (-2, 2) to BottomRight (2, -2) as the main camera sees them.
        Assert.Contains("Viewport (0, 0, 0) rotation (0, 0, 0, 1) Transform, Camera [rect (0.387, 0.3, 0.225, 0.4), size 0.4, enabled], UIViewport", log);
        Assert.False(File.Exists(Application.dataPath), "the APK is removed at quit");
    }
}
