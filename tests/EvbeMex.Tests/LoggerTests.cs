using System;
using System.IO;
using Logger;

public class LoggerTests
{
    [Fact]
    public void AddWritesInOrderAndResetLogEmptiesTheFile()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory + "LoggerTests" + Path.DirectorySeparatorChar;
        // The folder is removed first so that lines from an earlier run cannot be read back.
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        EvbeMexLog.NewSession(folder, "test.log");
        EvbeMexLog.Add("first", folder, "test.log");
        EvbeMexLog.Add("second", folder, "test.log");
        EvbeMexLog.LogError("broken", folder, "test.log");

        string[] lines = File.ReadAllLines(folder + "test.log");
        // The first two lines are not checked. The entries follow the dashed line at index 2.
        Assert.StartsWith("-----", lines[2]);
        Assert.Equal(new[] { "> first", "> second" }, new[] { lines[3], lines[4] });
        Assert.EndsWith(" --- broken", lines[5]);
        Assert.True(EvbeMexLog.ResetLog(folder, "test.log"));
        Assert.Equal(0, new FileInfo(folder + "test.log").Length);
        // Resetting a log that does not exist still reports success and creates no file.
        Assert.True(EvbeMexLog.ResetLog(folder, "missing.log"));
        Assert.False(File.Exists(folder + "missing.log"));
    }
}
