// The start: builds what the Unity scene would hold (the objects, their components, fields and button
// delegates) with the project's own classes, and plays it on the stand-in player, which reads typed
// commands (click, type, key, wait, show, quit) from standard input.
// Usage: Example [gamePort (11009)]; the game server must listen on 127.0.0.1 at that port.
using System.Linq;
using UnityEngine;

public static class Scene
{
    public static void Main(string[] args)
    {
        // The port comes from the first argument, else 11009; an argument that is not a number
        // makes int.Parse throw before anything is built. The whole scene exists before Player.Run
        // reads the first command.
        Build(args.Length > 0 ? int.Parse(args[0]) : 11009);
        Player.Run(System.Console.In);
    }

    public static void Build(int gamePort)
    {
        var login = Make("Login", null);
        var socket = login.AddComponent<SocketManage>();
        // SocketManage is pointed at the loopback address and the port from Main, so the game
        // server has to listen there.
        socket.ConnectionIp = "127.0.0.1";
        socket.ConnectionPort = gamePort;
        var connect = login.AddComponent<ConnectServer>();
        login.AddComponent<CData>();
        var onClick = login.AddComponent<ConnectServerOnClick>();
        connect.TxtUserName = Make("UserName", login).AddComponent<UIInput>();
        connect.TxtPass = Make("Password", login).AddComponent<UIInput>();
        connect.RememberCheckmark = Make("Remember", login).AddComponent<UIToggle>();
        // The toggle itself becomes RememberAccountClick's argument, filled in by Delegate below.
        connect.RememberCheckmark.onChange.Add(Delegate(onClick, "RememberAccountClick", connect.RememberCheckmark));
        Button("LoginButton", login, onClick, "LoginClick");

        var loading = Make("Loading", null);
        loading.AddComponent<UI2DSprite>().sprite2D = new Sprite("Loading");
        loading.AddComponent<UI2DSpriteAnimation>();
        loading.AddComponent<Loading>();
        var toast = Make("Toast", null);
        toast.AddComponent<UILabel>();
        toast.AddComponent<ToastController>();

        var slot = Make("SlotMachine", null);
        // ConnectServer holds the slot machine's game object, not its SlotMachine component.
        connect.SlotMachine = slot;
        var machine = slot.AddComponent<SlotMachine>();
        machine.Money = Label("Money", slot);
        machine.PlayerName = Label("PlayerName", slot);
        machine.Bingo = Label("Bingo", slot);
        machine.TotalBet = Label("TotalBet", slot);
        // There is one sprite per symbol, so Icon n is the art for tile type n, since
        // Tile.SetTileType looks up Icons[type].
        var icons = Enumerable.Range(0, PayData.totalSymbols).Select(i => new Sprite("Icon" + i)).ToArray();
        // Five reels, the most that SlotMachine.LinePay counts along a line (its count stops at
        // 5).
        machine.Lines = Enumerable.Range(0, 5).Select(r => Reel(slot, r, icons)).ToArray();
        // The spin button calls ApiClick_1003; SlotMachine.Update starts its roll once
        // CData.DtRoll is set while isInput is true.
        Button("Spin", slot, onClick, "ApiClick_1003");
        var lineSprites = Enumerable.Range(1, PayData.TotalLines).Select(n => new Sprite("Line" + n)).ToArray();
        // The buttons are named and numbered from 1 (Line1, Line2, ...), while SlotMachine.Start
        // hands each one its 0-based array index through Init. All of them share one sprite array,
        // and each has a "choice" marker that starts hidden.
        machine.LineButtons = lineSprites.Select((sprite, i) =>
        {
            var button = Make("Line" + (i + 1), slot);
            button.AddComponent<UI2DSprite>();
            var handler = button.AddComponent<LinesTableHandler>();
            handler.LineNumber = i + 1;
            handler.Sprites = lineSprites;
            var choice = Make("choice", button).AddComponent<UI2DSprite>();
            choice.sprite2D = new Sprite("LineChoice");
            choice.enabled = false;
            return handler;
        }).ToArray();
        var payLines = Make("PayLines", slot);
        // SlotMachine.ShowWinLine fills path with one point per reel, and five points make four
        // segments, so four LineRenderers are made, each created disabled.
        machine.PayLines = payLines.AddComponent<HighlightLine>();
        for (var i = 0; i < 4; i++)
            Make("Segment" + i, payLines).AddComponent<LineRenderer>().enabled = false;
        var winLines = Make("WinLines", slot);
        // There is one child per line, WinLine1 to WinLineN. SlotMachine calls SetVisible with a
        // 1-based line number, or with 0 when a roll starts.
        winLines.AddComponent<HighlightLineWin>();
        for (var i = 1; i <= PayData.TotalLines; i++)
            Make("WinLine" + i, winLines).AddComponent<UI2DSprite>().sprite2D = new Sprite("WinLine" + i);

        var facebook = Make("Facebook", null);
        var fb = facebook.AddComponent<FacebookScript>();
        var handlers = facebook.AddComponent<ButtonHandler>();
        fb.ButtonFacebook = Button("FbLogin", facebook, fb, "CallFbLogin");
        fb.ButtonFacebook.normalSprite2D = new Sprite("FacebookLogin");
        fb.ButtonFacebook.pressedSprite2D = new Sprite("FacebookLoggedIn");
        Button("FbLogout", facebook, fb, "CallFbLogout");
        // Share, Invite and Logout go to ButtonHandler, whose share and invite first log in to
        // Facebook when it is logged out.
        Button("Share", facebook, handlers, "ShareOnClick");
        Button("Invite", facebook, handlers, "InviteOnClick");
        Button("Logout", facebook, handlers, "LogoutOnClick");

        BuildHistory();

        var lobby = Make("Lobby", null);
        var lobbyManager = lobby.AddComponent<LobbyManager>();
        for (var i = 1; i <= 3; i++)
            Button("Game" + i, lobby, lobbyManager, "LoadGame" + i);
    }

    private static void BuildHistory()
    {
        var history = Make("History", null);
        var tabs = history.AddComponent<TabManager>();
        tabs.TabChoice = new Color(1, 0.8f, 0);
        tabs.TabDisable = Color.white;
        // The Select index becomes each tab's code: TabBet 0, TabBingo 1, TabTopWin 2.
        // Substring(3) drops the "Tab" prefix, so the labels read Bet, Bingo and TopWin.
        tabs.NumberOfTabs = new[] { "TabBet", "TabBingo", "TabTopWin" }.Select((name, code) =>
        {
            var tab = Make(name, history);
            tab.AddComponent<UILabel>().text = name.Substring(3);
            var button = tab.AddComponent<TabButton>();
            // TabManager is given the History game object, which carries the TabManager component
            // added above.
            button.TabManager = history;
            button.TabCode = code;
            return tab;
        }).ToArray();

        var pagesRoot = Make("HistoryPages", history);
        var init = pagesRoot.AddComponent<HistoryInit>();
        var pages = Make("Pages", pagesRoot);
        var pagination = Make("Pagination", history).AddComponent<Pagination>();
        // LabelPage takes the label's game object, not the UILabel itself.
        pagination.LabelPage = Label("PageLabel", pagination.gameObject).gameObject;
        foreach (var name in new[] { "First", "Prev", "Next", "Last" })
        {
            var button = Make(name, pagination.gameObject);
            // Each of the four buttons passes itself as ChangePage's argument, so the same method
            // serves First, Prev, Next and Last.
            button.AddComponent<UIButton>().onClick.Add(Delegate(pagination, "ChangePage", button));
        }
        // HistoryInit and TabManager share the same Pagination instance.
        init.Paginate = tabs.Paginate = pagination;

        // The row templates get no parent and are registered with Player.Prefab. HistoryBet and
        // HistoryBingo below both use the bet row, and HistoryTopWin uses its own.
        var rowBet = Make("RowBet", null);
        var itemBet = rowBet.AddComponent<HistoryItemBet>();
        itemBet.Stt = Label("Stt", rowBet);
        itemBet.Bet = Label("Bet", rowBet);
        itemBet.TotalLine = Label("TotalLine", rowBet);
        itemBet.TotalBet = Label("TotalBet", rowBet);
        itemBet.GoldWin = Label("GoldWin", rowBet);
        itemBet.Datetime = Label("Datetime", rowBet);
        Player.Prefab(rowBet);
        var rowTopWin = Make("RowTopWin", null);
        rowTopWin.AddComponent<HistoryItemTopWin>().Content = Label("Content", rowTopWin);
        Player.Prefab(rowTopWin);

        // All three history components sit on History and point at the same pages root and the
        // same page container.
        var bet = history.AddComponent<HistoryBet>();
        bet.InitHistory = pagesRoot;
        bet.PageController = pages;
        bet.Row = rowBet;
        var bingo = history.AddComponent<HistoryBingo>();
        bingo.InitHistory = pagesRoot;
        bingo.PageController = pages;
        bingo.Row = rowBet;
        var topWin = history.AddComponent<HistoryTopWin>();
        topWin.InitHistory = pagesRoot;
        topWin.PageController = pages;
        topWin.Row = rowTopWin;
    }

    private static Line Reel(GameObject slot, int index, Sprite[] icons)
    {
        var reel = Make("Reel" + index, slot);
        // Reels are spaced 2 units apart, so reel 3 sits at x = 6. ShowWinLine adds this position
        // to a tile's own to place a point of the line.
        reel.transform.localPosition = new Vector3(index * 2f, 0);
        var line = reel.AddComponent<Line>();
        line.idx = index;
        // Each reel has seven tiles, and tile i starts with type i in slot i. The icons array
        // therefore needs at least seven sprites. Tiles 2 to 4 fill the visible rows that
        // SlotMachine reads as items[row + 2].
        line.items = Enumerable.Range(0, 7).Select(i =>
        {
            var cell = Make("Tile" + i, reel);
            cell.AddComponent<UI2DSprite>();
            var tile = cell.AddComponent<Tile>();
            tile.Icons = icons;
            tile.idx = i;
            tile.SetTileType(i);
            tile.MoveTo(i);
            return tile;
        }).ToArray();
        return line;
    }

    private static GameObject Make(string name, GameObject parent)
    {
        var go = new GameObject(name);
        // Without a parent the object stays at the root of the scene.
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    private static UILabel Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<UILabel>();
    }

    private static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
    {
        var button = Make(name, parent).AddComponent<UIButton>();
        // Button targets take no argument, so null is passed.
        button.onClick.Add(Delegate(target, method, null));
        return button;
    }

    private static EventDelegate Delegate(MonoBehaviour target, string method, object value)
    {
        var eventDelegate = new EventDelegate(target, method);
        // Only the first parameter is set, and only when the target method has parameters.
        if (eventDelegate.parameters.Length > 0)
            eventDelegate.parameters[0].value = value;
        return eventDelegate;
    }
}
