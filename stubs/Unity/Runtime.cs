// Stand-in for the Unity engine's services (UnityEngine): time, random numbers, the log, PlayerPrefs,
// WWW, Ping, input and the application, as far as the project's scripts rely on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum KeyCode { None, Escape, Return, Space }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        /// <summary>An int from min up to max, max excluded.</summary>
        public static int Range(int min, int max)
        {
            return Generator.Next(min, max);
        }

        public static float value { get { return (float) Generator.NextDouble(); } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept in a JSON file: PlayerPrefs.json in the working folder, or the file that the setting
    /// PLAYER_PREFS names.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string _path;
        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.json";
                if (path != _path)
                {
                    _path = path;
                    _values = File.Exists(path)
                        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllText(_path, System.Text.Json.JsonSerializer.Serialize(Values));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Until;

        public WaitForSeconds(float seconds)
        {
            Until = Time.time + seconds;
        }
    }

    /// <summary>A real HTTP GET; the usual http_proxy setting applies.</summary>
    public class WWW
    {
        private readonly Task<byte[]> _download;

        public WWW(string url)
        {
            var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            _download = client.GetByteArrayAsync(url);
            _download.ContinueWith(t => client.Dispose());
        }

        public bool isDone { get { return _download.IsCompleted; } }

        /// <summary>Null while loading and on success.</summary>
        public string error
        {
            get { return _download.IsFaulted ? _download.Exception.GetBaseException().Message : null; }
        }

        public int size { get { return _download.IsCompletedSuccessfully ? _download.Result.Length : 0; } }
    }

    /// <summary>A real echo request; done when it ended, time -1 where it failed.</summary>
    public class Ping
    {
        private readonly Task<PingReply> _reply;

        public Ping(string address)
        {
            ip = address;
            _reply = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 2000);
        }

        public string ip { get; private set; }

        public bool isDone
        {
            get { return _reply.IsCompleted; }
        }

        /// <summary>The round trip in milliseconds; -1 while pending or where the request failed.</summary>
        public int time
        {
            get { return _reply.IsCompletedSuccessfully && _reply.Result.Status == IPStatus.Success ? (int) _reply.Result.RoundtripTime : -1; }
        }
    }

    public static class Input
    {
        internal static KeyCode Pressed, Down;

        public static bool GetKeyDown(KeyCode key)
        {
            return Down == key;
        }
    }

    public static class Application
    {
        /// <summary>Scenes are not written: the level's name is recorded and printed.</summary>
        public static string loadedLevelName;

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Console.WriteLine("LoadLevel " + name);
        }

        public static void Quit()
        {
            Player.Quit();
        }
    }
}
