/*
 * Checks the game's configuration readers against the shipped table files: GameCenter's tables and
 * lookups, TextManager's languages, Beacon's raw row reader, the XML ConfigLoader, and MathG's
 * threshold and wave-list helpers. The tests use GameCenter.Instance and the static readers
 * directly, without resetting the host.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void GameCenterLoadsEveryTable()
    {
        var game = GameCenter.Instance;
        // The keys are sorted before comparing, so the order in which tables are loaded doesn't
        // matter.
        Assert.Equal(new[] { "chapter", "role", "skill", "text", "wave" }, game.configs.Keys.OrderBy(k => k));
        Assert.Equal(15, game.GetConfigGroups("role").Count);
        Assert.Equal("Role_Archer", game.GetConfig("role", "201").GetData("Name"));
        // Passing true returns the role group as Config objects; the row with Id 201 names 202 as
        // its Next.
        Assert.Equal("202", ((Config)game.GetConfigGroups("role", true).Cast<Config>().First(c => c.Id == "201")).GetData("Next"));
        Assert.True(game.HasConfig("skill", "1002"));
        Assert.False(game.HasConfig("role", "999"));
        // An unknown table name throws KeyNotFoundException rather than returning null.
        Assert.Throws<KeyNotFoundException>(() => game.GetConfig("nothing", "1"));
    }

    [Fact]
    public void TextsComeInTheChosenLanguageOrShowTheMissingId()
    {
        GameCenter game = GameCenter.Instance;
        TextManager.SetLanguageType(LanguageType.cn);
        Assert.Equal("波次", TextManager.GetText("UI_Wave"));
        TextManager.SetLanguageType(LanguageType.en);
        Assert.Equal("Wave", TextManager.GetText("UI_Wave"));
        // A missing id comes back as the "缺少文本:" prefix followed by the id itself.
        Assert.Equal("缺少文本:nothing", TextManager.GetText("nothing"));
    }

    [Fact]
    public void BeaconConfigReadsATableFileAndPassesItsTwoColumnRows()
    {
        var rows = Beacon.Logic.Config.Instance.Readfile("chapter");
        Assert.Equal("1", rows[0][0]);
        // A table file that doesn't exist gives null, not an empty list.
        Assert.Null(Beacon.Logic.Config.Instance.Readfile("nothing"));
        var seen = new List<string[]>();
        Beacon.Logic.Config.Instance.ReadConfig("chapter", line => { seen.Add(line); return true; });
        // The chapter table has exactly one row: id 1 followed by its fifteen wave ids joined by
        // semicolons.
        Assert.Equal(new[] { "1", "1;2;3;4;5;6;7;8;9;10;11;12;13;14;15" }, seen.Single());
    }

    [Fact]
    public void ConfigLoaderReadsAnXmlTableByPathOrAsset()
    {
        var byPath = ConfigLoader.LoadConfigData("Test/items");
        var byAsset = ConfigLoader.LoadConfig(Resources.Load("Test/items"));
        foreach (var table in new[] { byPath, byAsset })
        {
            // Both loaders keep the rows in file order, a then b.
            Assert.Equal(new[] { "a", "b" }, table.Keys.Cast<string>());
            Assert.Equal("Sword", table.GetCfgData("a").GetData("Name"));
            Assert.True(table.ContainsCfg("b"));
        }
        Assert.Null(ConfigLoader.LoadConfigData("Test/nothing"));
    }

    [Fact]
    public void MathGPicksTheHighestThresholdAndParsesWaves()
    {
        var golds = new Dictionary<int, int> { { 1, 1 }, { 2, 2 }, { 5, 3 }, { 10, 4 }, { 15, 5 } };
        // GetMaxValueInDic returns the value of the highest key not above the input: 0 is below
        // every key and gives 0, 5 gives 3, 7 still falls under key 5 and gives 3, and 40 gives 5.
        Assert.Equal(0, MathG.GetMaxValueInDic(0, golds));
        Assert.Equal(3, MathG.GetMaxValueInDic(5, golds));
        Assert.Equal(3, MathG.GetMaxValueInDic(7, golds));
        Assert.Equal(5, MathG.GetMaxValueInDic(40, golds));
        // Pairs are split on ';' and each pair on ':' into an id and an integer count.
        Assert.Equal(new Dictionary<string, int> { { "101", 4 }, { "201", 14 } }, MathG.ListValues("101:4;201:14"));
    }
}
