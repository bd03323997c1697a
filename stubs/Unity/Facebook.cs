// Stand-in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod), a sign-in service: no network.
// Login always succeeds; the friend list is the comma-separated names of the setting FB_FRIENDS (none
// unless set); the dialogs answer on the next frame, as a real dialog answers after the call returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }
}

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isGameShown);

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
    public object Texture { get; private set; }
}

public static class FB
{
    private static int _lastId;

    public static bool IsLoggedIn { get; private set; }

    private static string[] Friends
    {
        get { return (Environment.GetEnvironmentVariable("FB_FRIENDS") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries); }
    }

    private static void Answer(FacebookDelegate callback, object answer)
    {
        var text = JsonSerializer.Serialize(answer);
        Player.NextFrame(() => callback(new FBResult(text, null)));
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
    {
        onInitComplete();
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        IsLoggedIn = true;
        Answer(callback, new { access_token = "stand-in" });
    }

    public static void Logout()
    {
        IsLoggedIn = false;
    }

    /// <summary>Answers "me/friends" with the friend list; other queries get an error.</summary>
    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
    {
        if (query.StartsWith("me/friends"))
            Answer(callback, new { data = Friends.Select(n => new { name = n, installed = false }) });
        else
            Player.NextFrame(() => callback(new FBResult(null, "Unknown query " + query)));
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string mediaSource, string actionName, string actionLink, string reference,
        Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        Answer(callback, new { id = "post" + ++_lastId });
    }

    /// <summary>Every stand-in friend is a non-user of the app: the "app_users" filter lets none through.</summary>
    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
        int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        var recipients = filters != null && filters.Contains("app_users") ? new string[0] : Friends;
        Answer(callback, new { request = "request" + ++_lastId, to = recipients });
    }
}
