using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host program in a process of its own with its own save folder, feeds it commands and returns what it
/// printed: the game's singletons live as long as the process, so a fresh game is a fresh process.
/// </summary>
public sealed class GameRun : IDisposable
{
    public string SaveFolder { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public string Play(string commands, string lang = "en_US.UTF-8")
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["UNITY_PERSISTENT_DATA_PATH"] = SaveFolder;
        info.Environment["LANG"] = lang;
        using var process = Process.Start(info);
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(commands.Trim().Replace("\r", "") + "\n");
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(120000), "the game did not end");
        return output.Result;
    }

    /// <summary>Writes a saved run that the next start continues.</summary>
    public void Save(string battleData)
    {
        Directory.CreateDirectory(SaveFolder);
        File.WriteAllText(Path.Combine(SaveFolder, "GameData.xml"),
            "<?xml version=\"1.0\"?><GameData><playerdata><id>0</id><name>t</name><LevelId>0</LevelId><BattleData>"
            + battleData + "</BattleData></playerdata></GameData>");
    }

    public void Dispose()
    {
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }
}
