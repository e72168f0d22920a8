using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void PlayerRunsTypedCommandsOnItsScene()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("send StorageSlot OnClick\nsend Nobody OnClick\nfly\nscene\nquit\n"));
        typeof(Host).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        string log = output.ToString();
        Assert.Contains("> send StorageSlot OnClick\nStorageSlot shows nothing", log);
        Assert.Contains("Player: no object Nobody", log);
        Assert.Contains("Player: commands are", log);
        Assert.Contains("  Hand (0, 0, 0) Transform, InvAttachmentPoint\n    sword (0, 0, 0) Transform, MeshRenderer", log);
        Assert.False(File.Exists(Application.dataPath), "the APK is removed at quit");
    }
}
