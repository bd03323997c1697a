// Stand-in for the game's server, not the real one: answers the client's commands 101 to 1008 from
// accounts, characters, spins and a jackpot pool kept in memory. Frames are read and written with the
// project's own MessageParse; a roll is paid with PayData's LineInit and table. The probe port answers
// any HTTP request with 200 OK, so that a client whose http_proxy points at it finds the internet.
// Usage: GameServer [gamePort (11009)] [probePort (8080)]; port 0 takes a free one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer
{
    private class Account
    {
        public long UserId;
        public string Password;
        public Character Character;
    }

    private class Character
    {
        public long Id;
        public string Name;
        public int Gold;
        /// <summary>Newest first.</summary>
        public readonly List<JObject> Spins = new List<JObject>();
    }

    private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
    private readonly Random _random = new Random();
    private long _lastId;
    private int _pool = 100000;

    public int GamePort { get; private set; }
    public int ProbePort { get; private set; }

    public static void Main(string[] args)
    {
        var server = new GameServer();
        server.Start(args.Length > 0 ? int.Parse(args[0]) : 11009, args.Length > 1 ? int.Parse(args[1]) : 8080);
        Console.WriteLine("Game server on 127.0.0.1:" + server.GamePort + ", internet probe on port " + server.ProbePort);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start(int gamePort, int probePort)
    {
        GamePort = Listen(gamePort, Serve);
        ProbePort = Listen(probePort, Probe);
    }

    private static int Listen(int port, Action<TcpClient> serve)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => serve(client)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint) listener.LocalEndpoint).Port;
    }

    private static void Probe(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var request = new byte[4096];
            var count = stream.Read(request, 0, request.Length);
            Console.WriteLine("probe: " + Encoding.ASCII.GetString(request, 0, count).Split('\r')[0]);
            var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
            stream.Write(answer, 0, answer.Length);
        }
    }

    private void Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            try
            {
                MessageParse.Receive(stream, message =>
                {
                    var command = message.body.iCommand;
                    var request = JObject.Parse(Encoding.UTF8.GetString(message.body.body));
                    Console.WriteLine("<- " + command + " " + request.ToString(Formatting.None));
                    string answer;
                    lock (this)
                        answer = Answer(command, request).ToString(Formatting.None);
                    Console.WriteLine("-> " + command + " " + answer);
                    var frame = MessageParse.Parse(0, command, answer);
                    stream.Write(frame, 0, frame.Length);
                });
            }
            catch (IOException)
            {
                // The client went away.
            }
        }
    }

    private static JObject Reply(JToken data, string messageWhenEmpty = "")
    {
        var empty = data is JArray && !data.HasValues;
        return new JObject { { "result", true }, { "message", empty ? messageWhenEmpty : "" }, { "data", data } };
    }

    private static JObject Refuse(string message)
    {
        return new JObject { { "result", false }, { "message", message } };
    }

    /// <summary>The answer of one command; every answer carries result and message.</summary>
    public JObject Answer(int command, JObject request)
    {
        if (command == 101)
            return Login((string) request["username"], (string) request["password"]);
        if (command == 102)
        {
            var account = _accounts.Values.FirstOrDefault(a => a.UserId == (long) request["userId"]);
            if (account == null)
                return Refuse("Unknown user");
            account.Character = new Character { Id = ++_lastId, Name = (string) request["rolename"], Gold = 10000 };
            return Reply(new JObject { { "newCharacterId", account.Character.Id } });
        }

        var character = _accounts.Values.Select(a => a.Character)
            .FirstOrDefault(c => c != null && c.Id == (long) request["characterId"]);
        if (character == null)
            return Refuse("Unknown character");

        switch (command)
        {
            case 103:
                return Reply(new JObject { { "name", character.Name }, { "gold", character.Gold } });
            case 1000:
                return Reply(character.Id);
            case 1001:
                return Reply(new JArray(character.Spins), "No bets yet");
            case 1002:
                return Reply(_pool);
            case 1003:
                return Roll(character, request["line"].Values<int>().ToArray(), (int) request["gold"]);
            case 1004:
                return Reply(new JArray(character.Spins.Where(s => (int) s["goldEarn"] > 0)), "No jackpots yet");
            case 1005:
                character.Gold += (int) request["goldRewardTotal"] - (int) request["gold"];
                _pool += (int) request["gold"] / 100;
                character.Spins.Insert(0, new JObject
                {
                    { "goldBid", request["goldBid"] }, { "numberLine", request["lineBid"] },
                    { "goldEarn", request["goldRewardTotal"] }, { "date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }
                });
                return Reply(character.Gold);
            case 1006:
                var type = (int) request["type"];
                if (type != 1 && type != 2)
                    return Refuse("Unknown bonus");
                return Bonus(character, type * 1000);
            case 1007:
                return Bonus(character, (int) request["count"] * 100);
            case 1008:
                var wins = _accounts.Values.Where(a => a.Character != null)
                    .SelectMany(a => a.Character.Spins.Select(s => new { a.Character.Name, Win = (int) s["goldEarn"] }))
                    .Where(w => w.Win > 0).OrderByDescending(w => w.Win)
                    .Select(w => new JObject { { "NickName", w.Name }, { "goldWin", w.Win } });
                return Reply(new JArray(wins), "No wins yet");
        }
        return Refuse("Unknown command " + command);
    }

    /// <summary>An unknown username becomes a new account with that password.</summary>
    private JObject Login(string username, string password)
    {
        Account account;
        if (!_accounts.TryGetValue(username, out account))
            _accounts[username] = account = new Account { UserId = ++_lastId, Password = password };
        if (account.Password != password)
            return Refuse("Wrong password");

        var data = new JObject { { "userId", account.UserId }, { "hasRole", account.Character != null } };
        if (account.Character != null)
            data["characterId"] = account.Character.Id;
        return Reply(data);
    }

    /// <summary>
    /// Three random icons a reel, each at "hang" row + 3, paid over the chosen lines; gold is booked by
    /// 1005.
    /// </summary>
    private JObject Roll(Character character, int[] lines, int gold)
    {
        if (lines.Length == 0 || lines.Any(l => l < 1 || l > PayData.TotalLines) || gold <= 0)
            return Refuse("Choose lines and a bet");
        if (gold * lines.Length > character.Gold)
            return Refuse("Not enough gold");

        var icons = new int[5, 3];
        var data = new JObject();
        for (var reel = 0; reel < 5; reel++)
        {
            var cells = new JArray();
            for (var row = 0; row < 3; row++)
            {
                icons[reel, row] = _random.Next(PayData.totalSymbols);
                cells.Add(new JObject { { "hang", row + 3 }, { "icon", icons[reel, row] } });
            }
            data[reel.ToString()] = cells;
        }

        var pays = lines.Select(l => SlotMachine.LinePay(l, (reel, row) => icons[reel, row])).Where(p => p > 0).ToList();
        var answer = Reply(data);
        answer["goldAdd"] = pays.Sum() * gold;
        answer["lineWin"] = pays.Count;
        return answer;
    }

    private static JObject Bonus(Character character, int gold)
    {
        character.Gold += gold;
        return new JObject { { "result", true }, { "message", "You got " + gold + " gold" }, { "gold", character.Gold } };
    }
}
