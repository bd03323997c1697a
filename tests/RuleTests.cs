/*
 * Checks the rules the jobs rest on: the message framing, the line pay, the top-win text, the
 * Helper utilities, the PayData tables and the random names, with no server. SceneRuleTests then
 * uses the built scene to check how a reel rolls and lands and how the bet history splits into
 * pages and moves between them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.SlotMachinePack.Scripts;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, with no server.</summary>
public class RuleTests
{
    [Fact]
    public void FrameIsReadBackWholeAndAcrossTwoReads()
    {
        // The body holds a non-ASCII letter, so its UTF-8 byte count is larger than its character
        // count. The first 20 bytes alone are not a whole frame, so Read returns null.
        var frame = MessageParse.Parse(7, 1003, "{\"gold\":\"vàng\"}");
        var received = new List<byte>(frame.Take(20));
        Assert.Null(MessageParse.Read(received));
        received.AddRange(frame.Skip(20).Concat(MessageParse.Parse(0, 101, "{}")));

        var message = MessageParse.Read(received);
        Assert.Equal(7, message.head.ServerVersion);
        // The header length counts the body's bytes, not its characters.
        Assert.Equal(message.body.body.Length, message.head.Length);
        Assert.Equal(1003, message.body.iCommand);
        Assert.Equal("{\"gold\":\"vàng\"}", System.Text.Encoding.UTF8.GetString(message.body.body));
        Assert.Equal(101, MessageParse.Read(received).body.iCommand);
        // Each Read takes its frame off the front of the list, so after two reads the list is
        // empty.
        Assert.Empty(received);
        Assert.Null(MessageParse.Parse(0, 101, null));
    }

    [Fact]
    public void LinePaysTheIconForTheReelsThatMatchFromTheLeft()
    {
        Assert.Equal(PayData.table[4, 2], SlotMachine.LinePay(1, (reel, row) => reel < 3 ? 4 : reel));
        Assert.Equal(0, SlotMachine.LinePay(1, (reel, row) => reel == 1 ? 4 : 6));
        // Line 8 runs over rows 2, 0, 2, 0, 2.
        Assert.Equal(PayData.table[6, 4], SlotMachine.LinePay(8, (reel, row) => row == (reel % 2 == 0 ? 2 : 0) ? 6 : 1));
    }

    [Fact]
    public void HistoryItemTopWinShowsThreeLettersAndGroupedGold()
    {
        // The invariant culture makes the grouped gold read 1,234,567 with commas.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var item = new GameObject().AddComponent<HistoryItemTopWin>();
        item.Content = item.gameObject.AddComponent<UILabel>();
        item.Init("Alexander", 1234567);
        Assert.Equal("Chúc mừng Ale*** đã may mắn nhận được phần thưởng 1,234,567 vàng", item.Content.text);
        item.Init("Al", 0);
        Assert.StartsWith("Chúc mừng Al*** ", item.Content.text);
    }

    [Fact]
    public void HelperRules()
    {
        // Marks are stripped, punctuation is dropped, runs of spaces become one hyphen, and the
        // ends are trimmed.
        Assert.Equal("Chuc-mung-nam-moi-2024", Helper.FriendlyString("  Chúc mừng   năm mới! 2024 "));
        // Null, JSON null, an empty array, an empty object and a blank string count as empty; 0
        // and false do not.
        Assert.True(Helper.JTokenIsNullOrEmpty(null));
        Assert.True(Helper.JTokenIsNullOrEmpty(JToken.Parse("null")));
        Assert.True(Helper.JTokenIsNullOrEmpty(new JArray()));
        Assert.True(Helper.JTokenIsNullOrEmpty(new JObject()));
        Assert.True(Helper.JTokenIsNullOrEmpty(" "));
        Assert.False(Helper.JTokenIsNullOrEmpty(0));
        Assert.False(Helper.JTokenIsNullOrEmpty(false));

        // A shuffle keeps the same five values, only reordered.
        var shuffled = (int[]) Helper.ShuffleValueArray(new[] { 1, 2, 3, 4, 5 });
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, shuffled.OrderBy(i => i));
        var list = new List<JToken> { null, null, "a", "b" };
        // Leading nulls are skipped. The first non-null item is returned and removed together with
        // the nulls before it, which leaves ["b"].
        Assert.Equal("a", (string) Helper.ShiftFirstLineTypeJToken(list, 0));
        Assert.Equal(new JToken[] { "b" }, list);
        Assert.Equal("b", Helper.ShiftFirstLineTypeInt(new List<string> { null, "b" }));
        Assert.Null(Helper.ShiftFirstLineTypeInt(new List<string> { null }));
        // Each of 50 draws must be one of the digits in the string, so 5 never comes up.
        for (var i = 0; i < 50; i++)
            Assert.Contains(Helper.RandomPos("012346"), new[] { 0, 1, 2, 3, 4, 6 });
    }

    [Fact]
    public void PayDataTablesAgree()
    {
        var lines = JObject.Parse(PayData.ListLine());
        Assert.Equal(PayData.TotalLines, lines.Count);
        for (var line = 0; line < PayData.TotalLines; line++)
            for (var reel = 0; reel < 5; reel++)
                Assert.Equal(PayData.LineInit[line, reel] + 3, (int) lines["line" + (line + 1)][reel.ToString()]);

        var rewards = JObject.Parse(PayData.KindRewards());
        Assert.All(Enumerable.Range(1, 20), id => Assert.Equal(id, (int) rewards["reward" + id]["id"]));
        // The groups hold each line from 11 to 30 exactly once.
        Assert.Equal(Enumerable.Range(11, 20), PayData.GroupLine().Values.SelectMany(g => g).OrderBy(n => n));
    }

    [Fact]
    public void RoleNamesComeFromTheNameLists()
    {
        for (var i = 0; i < 20; i++)
            Assert.Matches("^[A-Z][a-z]+$", CreateRoleName.GenRandomName());
        // 2000 draws are expected to hit exactly 100 distinct last names.
        Assert.Equal(100, Enumerable.Range(0, 2000).Select(i => CreateRoleName.GenRandomLastName()).Distinct().Count());
    }
}

/// <summary>The reel, line and page rules, on the start's scene.</summary>
public class SceneRuleTests : SceneTest
{
    [Fact]
    public void RollCellsLandsTheServersIconsInSlots2To4()
    {
        var line = GameObject.Find("Reel1").GetComponent<Line>();
        // The reel's key is "1". Icon -1 is never expected to land as 5 in slots 3 and 6.
        SlotMachine.DataCol = JObject.Parse("{'1':[{hang:3,icon:6},{hang:4,icon:-1},{hang:5,icon:0}]}");
        var landing = line.items.Skip(4).Take(2).Concat(new[] { line.items[0] }).ToArray();
        for (var i = 0; i < 50; i++)
        {
            var before = line.items.ToArray();
            line.RollCells(false);
            // Each RollCells moves the first item to the end, and slots 2 and 4 then hold icons 6
            // and 0.
            Assert.Equal(before.Skip(1).Concat(before.Take(1)), line.items);
            Assert.Equal(6, line.items[2].type);
            Assert.NotEqual(5, line.items[3].type);
            Assert.Equal(0, line.items[4].type);
            Assert.NotEqual(5, line.items[6].type);
        }
        Wait(Tile.LandTime);
        // After LandTime the seven items sit one PayData.Height apart, going down from y 0.
        Assert.All(Enumerable.Range(0, 7), i => Assert.Equal(new Vector3(0, -i * PayData.Height), line.items[i].transform.localPosition));
    }

    [Fact]
    public void HistoryPagesHoldSixRowsAndPaginationStaysInBounds()
    {
        // Worked example: 67 rows at six per page give 11 full pages and one page with a single
        // row, 12 pages in all.
        var rows = new JArray(Enumerable.Range(1, 67).Select(i =>
            new JObject { { "goldBid", i }, { "numberLine", 2 }, { "goldEarn", 0 }, { "date", "" } }));
        HistoryBet.Instancle.Init(new JObject { { "data", rows } });
        Assert.Equal(12, Pagination.ListPages.Count);
        Assert.Equal(6, Pagination.ListPages[0].transform.childCount);
        Assert.Equal(1, Pagination.ListPages[11].transform.childCount);
        // The last row shows goldBid 67 times numberLine 2, which is 134.
        Assert.Equal("134", Pagination.ListPages[11].transform.GetChild(0).FindChild("TotalBet").GetComponent<UILabel>().text);

        // Number buttons beside the pages neither count as pages nor get hidden, and a click marks its own.
        var paginate = HistoryBet.Instancle.InitHistory.GetComponent<HistoryInit>().Paginate;
        paginate.TabChoice = new Color(1, 0.8f, 0);
        paginate.PrefabNumPage = new GameObject("NumPage");
        paginate.PrefabNumPage.AddComponent<UIButton>();
        paginate.PrefabNumPage.AddComponent<UIToggledObjects>();
        new GameObject("Label").AddComponent<UILabel>().transform.parent = paginate.PrefabNumPage.transform;
        Player.Prefab(paginate.PrefabNumPage);
        for (var i = 1; i <= 12; i++)
            paginate.InitNumber(paginate.gameObject, i, Pagination.ListPages[i - 1], Vector3.zero);

        // Prev on page 1 and Next on page 12 stay put. Only the named page is active after each
        // click.
        foreach (var (button, page) in new[] { ("Prev", 1), ("Next", 2), ("Last", 12), ("Next", 12), ("Prev", 11), ("First", 1) })
        {
            Do("click " + button);
            Assert.Equal(page.ToString(), Text("PageLabel"));
            Assert.Equal(new[] { "Page" + page }, Pagination.ListPages.Where(p => p.activeSelf).Select(p => p.name));
        }
        // The clicked number's label takes TabChoice, while the page rows keep white.
        Do("click Num1");
        Assert.Equal(paginate.TabChoice, GameObject.Find("Num1").GetComponentInChildren<UILabel>().color);
        Assert.Equal(Color.white, Pagination.ListPages[0].GetComponentInChildren<UILabel>().color);
    }
}
