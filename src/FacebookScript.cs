/*
 * Drives the FB SDK for the game: it initializes the SDK, logs in and out while swapping the
 * Facebook button's sprite, posts a feed share, opens a friend invite dialog and asks the Graph
 * API for the friend list. Share and invite store a request kind in _type and a reward action in
 * CallActionLater. The shared Callback reads each reply according to _type and runs that action
 * only for a reply that passes its check. LoginCallback also runs any pending CallActionLater
 * after a successful login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class FacebookScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts' Start methods can already reach this component through it.
    /// </summary>
    public static FacebookScript Instancle;
    /// <summary>
    /// Reward action for the pending share or invite; Callback runs it on a qualifying reply, and
    /// LoginCallback runs it after a successful login.
    /// </summary>
    public System.Action CallActionLater;
    public UIButton ButtonFacebook;
    private Sprite _faceOn;
    private Sprite _faceOff;

    protected string LastResponse = string.Empty;
    /// <summary>
    /// Kind of the last request: "share", "invite" or "countFriend". Callback branches on it.
    /// </summary>
    private string _type = string.Empty;

    public string ApiQuery = string.Empty;
    public string FeedToId = string.Empty;
    public string FeedLink = "http://www.facebook.com";
    public string FeedLinkName = "Facebook!";
    public string FeedLinkCaption = "This is a caption.";
    public string FeedLinkDescription = "This is a description.";
    public string FeedPicture = string.Empty;
    public string FeedMediaSource = string.Empty;
    public string FeedActionName = string.Empty;
    public string FeedActionLink = string.Empty;
    public string FeedReference = string.Empty;
    public bool IncludeFeedProperties = false;
    private readonly Dictionary<string, string[]> _feedProperties = new Dictionary<string, string[]>();

    private const string FriendSelectorTitle = "";
    private const string FriendSelectorMessage = "Derp";
    private const string FriendSelectorData = "{}";

    #region init

    private void Awake()
    {
        Instancle = this;
    }

    void Start()
    {
        // The button's normal sprite is kept as the logged-out look and its pressed sprite as the
        // logged-in look.
        _faceOn = ButtonFacebook.normalSprite2D;
        _faceOff = ButtonFacebook.pressedSprite2D;
    }

    /// <summary>
    /// Coroutine, so it must be started with StartCoroutine; it waits 0.1 s before calling FB.Init.
    /// </summary>
    public IEnumerator _Init()
    {
        yield return  new WaitForSeconds(0.1f);
        FB.Init(OnInitComplete, OnHideUnity);
    }

    public void OnInitComplete()
    {
        ButtonFacebook.normalSprite2D = FB.IsLoggedIn ? _faceOff : _faceOn;
    }

    public void OnHideUnity(bool isGameShown)
    {
    }

    #endregion

    #region FBGraph

    /// <summary>
    /// Reply text must be a JSON object, because JObject.Parse throws otherwise. Rewards are
    /// considered only when "cancelled" is missing or empty.
    /// </summary>
    protected void Callback(FBResult result)
    {
        if (!String.IsNullOrEmpty(result.Error))
        {
            LastResponse = "Error Response:\n" + result.Error;
        }
        else if (!String.IsNullOrEmpty(result.Text))
        {
            LastResponse = "Success Response:\n" + result.Text;
            if (Helper.JTokenIsNullOrEmpty(JObject.Parse(result.Text)["cancelled"]))
            {

                // A share counts only if the reply carries a non-empty post id.
                if ((_type == "share") && !String.IsNullOrEmpty((string) JObject.Parse(result.Text)["id"]))
                {
                    CallActionLater();
                }

                // An invite counts only with five or more recipients in "to"; with four the action
                // is not run.
                if (_type == "invite" && JObject.Parse(result.Text)["to"].Count() >= 5)
                {
                    CallActionLater();
                }

                if (_type == "countFriend")
                {
                    // The friend count is the number of entries in the Graph reply's "data" array.
                    ConnectServerOnClick.Instancle.ApiClick_1007(JObject.Parse(result.Text)["data"].Count());
                }
            }
        }
        else if (result.Texture != null)
        {
            LastResponse = "Success Response: texture\n";
        }
        else
        {
            LastResponse = "Empty Response\n";
        }

        // A share's or invite's answer uses up its reward, so a later login does not pay it again.
        if (_type == "share" || _type == "invite")
            CallActionLater = null;
    }

    public void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            LastResponse = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn)
        {
            LastResponse = "Login cancelled by Player";
        }
        else
        {
            LastResponse = "Login was successful!";
            ButtonFacebook.normalSprite2D = _faceOff;
            StartCoroutine(ToastController.Instancle.ShowMessage(0f, "Login was successful!"));
            if (CallActionLater != null)
                CallActionLater();
        }
    }

    public void CallFbLogin()
    {
        // Requests profile, email and friends permissions; the result goes to LoginCallback.
        FB.Login("public_profile,email,user_friends", LoginCallback);
    }

    public void CallFbLogout()
    {
        FB.Logout();
        ButtonFacebook.normalSprite2D = _faceOn;
        StartCoroutine(ToastController.Instancle.ShowMessage(0f, "Logout was successful!"));
    }

    private void CallFbApi()
    {
        FB.API(ApiQuery, Facebook.HttpMethod.GET, Callback);
    }

    public void CallFbShare(Action callLater)
    {
        // A made-up cancelled reply passes through Callback first. It pays nothing, but if the
        // previous request was a share or invite, it clears that request's leftover action before
        // the new one is stored.
        Callback(new FBResult("{\"cancelled\" : true}", null));
        Dictionary<string, string[]> feedProperties = null;
        if (IncludeFeedProperties)
        {
            feedProperties = _feedProperties;
        }
        FB.Feed(
            toId: FeedToId,
            link: FeedLink,
            linkName: FeedLinkName,
            linkCaption: FeedLinkCaption,
            linkDescription: FeedLinkDescription,
            picture: FeedPicture,
            mediaSource: FeedMediaSource,
            actionName: FeedActionName,
            actionLink: FeedActionLink,
            reference: FeedReference,
            properties: feedProperties,
            callback: Callback
        );
        // Callback reads both of these when the dialog's reply arrives.
        _type = "share";
        CallActionLater = callLater;
    }

    public void CallFbInviteFriend(Action callLater)
    {
        Callback(new FBResult("{\"cancelled\" : true}", null));
        // The selector lists only friends who do not use the app yet.
        var filters = new List<object>() { "app_non_users" };
        FB.AppRequest(
            message: FriendSelectorMessage,
            to: null,
            filters: filters.Count > 0 ? filters : null,
            excludeIds: null,
            maxRecipients: null,
            data: FriendSelectorData,
            title: string.Empty,
            callback: Callback
        );
        _type = "invite";
        CallActionLater = callLater;
    }

    public void CallFbCountFriend()
    {
        if (!FB.IsLoggedIn)
            return;

        _type = "countFriend";
        ApiQuery = "me/friends?fields=installed,name";
        CallFbApi();
    }

    #endregion
}
