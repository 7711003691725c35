using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Platform;
using Xunit;

public class Tests
{
    string _root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    static Tests()
    {
        AppConfig.LogDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }

    static string ReadLog()
    {
        return File.ReadAllText(Path.Combine(AppConfig.LogDirectory, "AutoUpdater.log"));
    }

    string Folder(string name)
    {
        return Directory.CreateDirectory(Path.Combine(_root, name)).FullName;
    }

    string RunUpdate(string updatePath, string installPath)
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AppConfig.RegistryConfigKey))
        {
            key.SetValue("UpdatePath", updatePath);
            key.SetValue("InstallPath", installPath);
        }
        using (UpdaterForm form = new UpdaterForm())
        {
            form.Show();
            Application.DoEvents();
            return form.Controls[0].Text;
        }
    }

    [Fact]
    public void UpdateCopiesMissingAndOlderFiles()
    {
        string share = Folder("share"), install = Folder("install");
        File.WriteAllText(Path.Combine(Folder("share/sub"), "new.dll"), "new");
        File.WriteAllText(Path.Combine(share, "old.dll"), "2");
        File.WriteAllText(Path.Combine(install, "old.dll"), "1");
        File.SetLastWriteTime(Path.Combine(install, "old.dll"), DateTime.Now.AddDays(-1));

        string shown = RunUpdate(share, install);

        Assert.Contains("2 files were updated", shown);
        Assert.Equal("new", File.ReadAllText(Path.Combine(install, "sub", "new.dll")));
        Assert.Equal("2", File.ReadAllText(Path.Combine(install, "old.dll")));
        Assert.Contains("2 files were updated", ReadLog());
    }

    [Fact]
    public void UpdateStopsOnMissingShareOrSettingsOrLockedFile()
    {
        string install = Folder("install");

        Assert.Contains("Error: Bad Net Name", RunUpdate(Path.Combine(_root, "missing"), install));
        Assert.Contains("Error: UpdatePath and InstallPath must be set", RunUpdate(Folder("share"), ""));
        Assert.Empty(Directory.GetFiles(install));

        string locked = Path.Combine(install, "locked.dll");
        File.WriteAllText(locked, "old");
        File.SetLastWriteTime(locked, DateTime.Now.AddDays(-1));
        File.WriteAllText(Path.Combine(Folder("share"), "locked.dll"), "new");
        using (File.Open(locked, FileMode.Open, FileAccess.Read, FileShare.None))
            Assert.Contains("Error: ", RunUpdate(Folder("share"), install));
        Assert.Contains("locked.dll", ReadLog());
    }

    [Fact]
    public void ConnectAndDisconnect()
    {
        string share = Folder("share");

        Assert.Null(NetworkConnection.WNetAddConnection(share, "user", "password"));
        Assert.Null(NetworkConnection.Disconnect(share));
        Assert.Equal("Error: Not Connected", NetworkConnection.Disconnect(share));
    }

    [Fact]
    public void LoggerWritesLevelsAndDebugOnlyWhenOn()
    {
        Logger logger = new Logger();
        logger.LogInfo("one");
        logger.LogWarning("two");
        logger.LogError("three");
        AppConfig.DebugLogging = false;
        logger.LogDebug("hidden");
        AppConfig.DebugLogging = true;
        logger.LogDebug("shown");

        string log = ReadLog();
        Assert.Contains("INFO:    one", log);
        Assert.Contains("WARNING:    two", log);
        Assert.Contains("ERROR:   three", log);
        Assert.Contains("DEBUG:   shown", log);
        Assert.DoesNotContain("hidden", log);
    }

    [Fact]
    public void LoggerStartsAfreshOverOneMegabyte()
    {
        Directory.CreateDirectory(AppConfig.LogDirectory);
        File.WriteAllText(Path.Combine(AppConfig.LogDirectory, "AutoUpdater.log"), new string('x', 2 * 1024 * 1024));

        new Logger().LogInfo("fresh");

        Assert.DoesNotContain("x", ReadLog());
    }
}
