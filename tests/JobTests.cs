/*
 * Drives the built start scene and the GameServer through player commands, then checks what each
 * job leaves on screen, in PlayerPrefs or in the CData, SlotMachine and Loading singletons. Most
 * tests log in first through LogIn, which picks a new name, so the player starts as a new user
 * with 10000 gold. Until and Wait step simulated frames so that server replies, coroutines and
 * timers can run. The base constructor resets the shared static state and clears FB_FRIENDS before
 * each test, so a friend list set in one test does not carry into the next.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, through the start's scene and the stand-in server.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartFillsInTheRememberedAccount()
    {
        // The account is stored before Load so that the rebuilt scene reads it at start and fills
        // the three fields from it.
        PlayerPrefs.SetString("RememberAccount", "{\"username\":\"sam\",\"password\":\"pw\",\"remember\":true}");
        PlayerPrefs.Save();
        Load();
        Assert.Equal("sam", Get<UIInput>("UserName").value);
        Assert.Equal("pw", Get<UIInput>("Password").value);
        Assert.True(Get<UIToggle>("Remember").value);
    }

    [Fact]
    public void LoginWithRememberSavesTheAccount()
    {
        Do("click Remember");
        var name = LogIn();
        var saved = JObject.Parse(PlayerPrefs.GetString("RememberAccount"));
        Assert.Equal(name, (string) saved["username"]);
        // Only the name and the flag are expected back; the remembered password is stored empty
        // even though "pw" was typed.
        Assert.Equal("", (string) saved["password"]);
        Assert.True((bool) saved["remember"]);
    }

    [Fact]
    public void NewUserGetsARoleWithStartingGold()
    {
        // A refused role (102) or character (103) toasts and takes the loading away.
        Loading.Instancle.ShowLoading();
        // userId 0 names no user, so the server refuses the role; the toast and the hidden loading
        // screen are the whole answer.
        SocketManage.Send(102, new JObject { { "userId", 0 }, { "rolename", "x" } }.ToString());
        Until(() => Toast("Unknown user") && !Loading.Instancle.IsShow);
        Loading.Instancle.ShowLoading();
        ConnectServerOnClick.Instancle.ApiClick_103();
        Until(() => Toast("Unknown character") && !Loading.Instancle.IsShow);

        LogIn();
        // A fresh name gets a new character, with a non-zero id and 10000 gold. The login panel is
        // expected to slide up to y 1222, compared to three decimal places.
        Assert.NotEqual(0, CData.Instancle.CharaterId);
        Assert.Equal("10000", Text("Money"));
        Assert.Equal(1222, ConnectServer.Instancle.transform.localPosition.y, 3);
    }

    [Fact]
    public void KnownUserLogsInToItsCharacter()
    {
        var name = LogIn();
        var character = CData.Instancle.CharaterId;
        // Load rebuilds the scene, so the second LogIn with the same name and the default "pw"
        // must find the stored character rather than create a new one.
        Load();
        LogIn(name);
        Assert.Equal(character, CData.Instancle.CharaterId);
        Assert.Equal("10000", Text("Money"));
    }

    [Fact]
    public void WrongPasswordToastsAndClearsTheFields()
    {
        var name = LogIn();
        Load();
        Do("type UserName " + name);
        Do("type Password wrong");
        Do("click LoginButton");
        // A wrong password empties both fields and leaves UserId at 0.
        Until(() => Toast("Wrong password"));
        Assert.Equal("", Get<UIInput>("UserName").value);
        Assert.Equal("", Get<UIInput>("Password").value);
        Assert.Equal(0, CData.Instancle.UserId);
    }

    [Fact]
    public void LoginWithAnEmptyFieldSendsNothing()
    {
        // Only the name is typed; with the password empty the click sends nothing, so after a
        // second there is no user and no loading screen.
        Do("type UserName " + NewName());
        Do("click LoginButton");
        Wait(1);
        Assert.Equal(0, CData.Instancle.UserId);
        Assert.False(Loading.Instancle.IsShow);
    }

    [Fact]
    public void JackpotPoolIsPolledEvery30Seconds()
    {
        LogIn();
        // The label is emptied so that any later refresh shows. Wait(25, 0.5f) steps 50 frames of
        // 0.5 s, which is 25 simulated seconds with no change; Until then steps on until the next
        // poll fills it.
        Get<UILabel>("Bingo").text = "";
        Wait(25, 0.5f);
        Assert.Equal("", Text("Bingo"));
        Until(() => Text("Bingo") != "", 0.5f);
    }

    [Fact]
    public void ChoosingPaylinesMarksSortsAndPricesThem()
    {
        Do("click Line5");
        Do("click Line2");
        Assert.Equal(new[] { 2, 5 }, LinesTableHandler.LineChoiced);
        Assert.True(GameObject.Find("Line5").transform.FindChild("choice").GetComponent<UI2DSprite>().enabled);
        Assert.Equal(new[] { 2, 2, 2, 2, 2, 1, 1, 0, 1, 1 }, PayData.LineRoll.Cast<int>());
        Assert.Equal(2, SlotMachine.Instancle.lanes);
        Assert.Equal("200", Text("TotalBet"));

        Do("click Line5");
        Assert.False(GameObject.Find("Line5").transform.FindChild("choice").GetComponent<UI2DSprite>().enabled);
        Assert.Equal("100", Text("TotalBet"));
    }

    [Fact]
    public void SpinLandsTheServersIconsAndBooksTheGold()
    {
        LogIn();
        // No line has been chosen yet, so Spin sends nothing and no roll arrives.
        Do("click Spin");
        Wait(1);
        Assert.Null(CData.Instancle.DtRoll);

        Do("click Line1");
        Do("click Spin");
        // The roll is taken as soon as it arrives, because it is set back to null once the reels
        // have stopped and input is open again.
        Until(() => CData.Instancle.DtRoll != null);
        var roll = CData.Instancle.DtRoll;
        Until(() => SlotMachine.Instancle.isInput && CData.Instancle.DtRoll == null);
        for (var reel = 0; reel < 5; reel++)
        {
            var items = GameObject.Find("Reel" + reel).GetComponent<Line>().items;
            // Slots 2 to 4 of each reel are the visible rows and must hold the icons the server
            // sent for that reel's key.
            Assert.Equal(roll["data"][reel.ToString()].Select(c => (int) c["icon"]), items.Skip(2).Take(3).Select(t => t.type));
        }
        // Worked example: 10000 start, minus one line at 100, plus the roll's goldAdd.
        Assert.Equal((10000 - 100 + (int) roll["goldAdd"]).ToString(), Text("Money"));

        Do("click TabBet");
        Until(() => Pagination.ListPages.Count == 1);
        Assert.Equal(roll["goldAdd"].ToString(), Pagination.ListPages[0].transform.GetChild(0).FindChild("GoldWin").GetComponent<UILabel>().text);
    }

    [Fact]
    public void RollAboveTheGoldIsRefused()
    {
        LogIn();
        // After this call, choosing all 20 lines makes the spin a bet the gold cannot cover, so
        // the server refuses it and no roll is stored.
        ConnectServerOnClick.Instancle.ApiClick_1005(9000, 0, 20, 450, 0);
        for (var line = 1; line <= 20; line++)
            Do("click Line" + line);
        Do("click Spin");
        Until(() => Toast("Not enough gold"));
        Assert.Null(CData.Instancle.DtRoll);
    }

    [Fact]
    public void HistoryTabsShowBetsJackpotsAndTopWins()
    {
        var name = LogIn();
        // The call books a roll whose win, 90000000, the bet and jackpot tabs then show in their
        // first row.
        ConnectServerOnClick.Instancle.ApiClick_1005(100, 90000000, 1, 100, 1);
        Do("click TabBet");
        Until(() => Pagination.ListPages.Count == 1 && GameObject.Find("Pagination") != null);
        Assert.Equal("90000000", GameObject.Find("Row1").transform.FindChild("GoldWin").GetComponent<UILabel>().text);

        Do("click TabBingo");
        Until(() => CData.Instancle.DtBingoHistory != null);
        Assert.Equal("90000000", GameObject.Find("Row1").transform.FindChild("GoldWin").GetComponent<UILabel>().text);

        Do("click TabTopWin");
        Until(() => CData.Instancle.DtTopWin != null);
        // The top-win text masks the name after its first three letters; NewName always gives nine
        // characters, so Substring(0, 3) is in range.
        Assert.StartsWith("Chúc mừng " + name.Substring(0, 3) + "***", GameObject.Find("Row1").GetComponentInChildren<UILabel>().text);
    }

    [Fact]
    public void EmptyHistoryToasts()
    {
        LogIn();
        Do("click TabBingo");
        // With no jackpot rows the tab toasts, stores nothing and still takes the loading screen
        // away.
        Until(() => Toast("No jackpots yet"));
        Assert.Null(CData.Instancle.DtBingoHistory);
        Until(() => GameObject.Find("Loading") == null);
    }

    [Fact]
    public void FacebookLoginAndLogoutSwapTheButton()
    {
        Do("click FbLogin");
        Until(() => Toast("Login was successful!"));
        // Login swaps the button's sprite to FacebookLoggedIn, and logout swaps it back.
        Assert.True(FB.IsLoggedIn);
        Assert.Equal("FacebookLoggedIn", Get<UIButton>("FbLogin").normalSprite2D.name);

        Do("click FbLogout");
        Until(() => Toast("Logout was successful!"));
        Assert.False(FB.IsLoggedIn);
        Assert.Equal("FacebookLogin", Get<UIButton>("FbLogin").normalSprite2D.name);
    }

    [Fact]
    public void FriendsPayABonusAtLogin()
    {
        // Three names in FB_FRIENDS raise the starting 10000 to 10300 once the login is done.
        System.Environment.SetEnvironmentVariable("FB_FRIENDS", "ann,ben,cat");
        Do("click FbLogin");
        Wait(0.2f);
        LogIn();
        Until(() => Text("Money") == "10300");
    }

    [Fact]
    public void ShareAndInvitePayTheirBonuses()
    {
        LogIn();
        System.Environment.SetEnvironmentVariable("FB_FRIENDS", "ann,ben,cat,dan");
        Do("click Share");
        // Sharing adds 1000. Invite with four friends pays nothing, and with five friends it adds
        // 2000, reaching 13000.
        Until(() => Text("Money") == "11000");

        Do("click Invite");
        Wait(1);
        Assert.Equal("11000", Text("Money"));

        System.Environment.SetEnvironmentVariable("FB_FRIENDS", "ann,ben,cat,dan,eve");
        Do("click Invite");
        Until(() => Text("Money") == "13000");

        // A later Facebook login pays no bonus again.
        Do("click FbLogout");
        Do("click FbLogin");
        Wait(1);
        Assert.Equal("13000", Text("Money"));
    }

    [Fact]
    public void NoInternetShowsThePopupAndLogsOut()
    {
        LogIn();
        // Proxy(1) points the HTTP proxy at port 1 instead of the server's probe port, so the
        // internet check fails. The game drops the socket and the login panel returns to y 0.
        Proxy(1);
        Do("click TabBet");
        Until(() => !SocketManage.Instancle.IsConnect && ConnectServer.Instancle.transform.localPosition.y == 0);
    }

    [Fact]
    public void LogoutReturnsToTheLoginScreen()
    {
        LogIn();
        Do("click Logout");
        Until(() => ConnectServer.Instancle.transform.localPosition.y == 0);
    }

    [Fact]
    public void LoadingShowsUntilTheAnswer()
    {
        Do("click TabTopWin");
        // The loading screen is up right after the click and gone once the answer lands.
        Assert.True(Loading.Instancle.IsShow);
        Assert.NotNull(GameObject.Find("Loading"));
        Until(() => GameObject.Find("Loading") == null);
        Assert.False(Loading.Instancle.IsShow);
    }

    [Fact]
    public void LobbyLoadsTheGamesAndEscapeQuits()
    {
        Do("click Game1");
        Assert.Equal("Game2", Application.loadedLevelName);
        Do("click Game2");
        Assert.Equal("Game3", Application.loadedLevelName);
        Do("click Game3");
        Assert.Equal("Game", Application.loadedLevelName);
        Do("key Escape");
        Assert.True(Player.Quitting);
    }

    [Fact]
    public void WinningLineIsShownAndDrawn()
    {
        Do("click Line3");
        var all6 = new JArray(new JObject { { "hang", 3 }, { "icon", 6 } }, new JObject { { "hang", 4 }, { "icon", 6 } }, new JObject { { "hang", 5 }, { "icon", 6 } });
        var data = new JObject();
        for (var reel = 0; reel < 5; reel++)
            data[reel.ToString()] = all6;
        CData.Instancle.DtRoll = new JObject { { "data", data }, { "goldAdd", 70000 }, { "lineWin", 1 } };
        Until(() => SlotMachine.Instancle.isInput && CData.Instancle.DtRoll == null);

        var winLines = GameObject.Find("WinLines").GetComponentsInChildren<UI2DSprite>();
        // Of the win-line sprites, only WinLine3 is expected to be enabled. Every pay-line segment
        // is drawn, from x 0 to x 8 at y -2.1.
        Assert.Equal(new[] { "WinLine3" }, winLines.Where(s => s.enabled).Select(s => s.sprite2D.name));
        var segments = GameObject.Find("PayLines").GetComponentsInChildren<LineRenderer>();
        Assert.All(segments, s => Assert.True(s.enabled));
        Assert.Equal(new Vector3(0, -2.1f), segments[0].GetPosition(0));
        Assert.Equal(new Vector3(8, -2.1f), segments[3].GetPosition(1));
    }

    [Fact]
    public void MasterServerCheckPingsTheServersAddress()
    {
        // IsConnect is cleared first so that only the coroutine can set it back to true.
        SocketManage.Instancle.IsConnect = false;
        ConnectServer.Instancle.StartCoroutine(SocketManage.Instancle.CheckConnectionToMasterServer());
        Until(() => SocketManage.Instancle.IsConnect);

        // A ping that fails at once is no connection.
        SocketManage.Instancle.ConnectionIp = "127.0.0.256";
        ConnectServer.Instancle.StartCoroutine(SocketManage.Instancle.CheckConnectionToMasterServer());
        Wait(2.5f);
        Assert.False(SocketManage.Instancle.IsConnect);
    }
}
