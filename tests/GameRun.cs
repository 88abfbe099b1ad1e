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

    /// <summary>
    /// Writes a saved run that the next start continues: board and bench as "index:roleId,...", the shop as five
    /// ids separated by commas (kept by the lock).
    /// </summary>
    public void Save(string board = "", string bench = "", string shops = "101,101,101,101,101", int gold = 2,
        int hp = 40, int level = 1, int wave = 1, bool locked = true, int seed = 0)
    {
        Directory.CreateDirectory(SaveFolder);
        File.WriteAllText(Path.Combine(SaveFolder, "GameData.xml"), string.Format(
            "<GameData xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><playerdata><BattleData><GoldRate>0.1</GoldRate>" +
            "<ChapterId>1</ChapterId><Hp>{0}</Hp><Gold>{1}</Gold><Exp>0</Exp><Level>{2}</Level><Wave>{3}</Wave>" +
            "<WinCount>0</WinCount><LoseCount>0</LoseCount><Shops>{4}</Shops><PlayerRoles>{5}</PlayerRoles>" +
            "<KeepRoles>{6}</KeepRoles><Waves>{7}</Waves><Locked>{8}</Locked><ShopRandomSeed>{9}</ShopRandomSeed>" +
            "</BattleData></playerdata></GameData>", hp, gold, level, wave, Strings(shops.Split(',')),
            Strings(Slots(board, 30)), Strings(Slots(bench, 8)), Strings("1,2,3,4,5,6,7,8,9,10,11,12,13,14,15".Split(',')),
            locked ? "true" : "false", seed));
    }

    static string[] Slots(string list, int count)
    {
        var slots = new string[count];
        foreach (var pair in list.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            slots[int.Parse(pair.Split(':')[0])] = pair.Split(':')[1];
        }
        return slots;
    }

    static string Strings(string[] values) =>
        string.Concat(Array.ConvertAll(values, v => v == null ? "<string xsi:nil=\"true\" />" : "<string>" + v + "</string>"));

    public void Dispose()
    {
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }
}
