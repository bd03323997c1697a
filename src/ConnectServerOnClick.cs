/*
 * Builds the JSON request for each server command and sends it with its command number through
 * SocketManage; replies arrive in ConnectServer.GetMessage, which may call back into ApiClick_103
 * and ApiClick_1002 here. Most requests carry the character id cached in CData by the login chain,
 * so they are meaningful only after command 103 has succeeded. Most senders first run
 * CheckNetworkConnect and send nothing when it reports no connection.
 */
using Assets.SlotMachinePack.Scripts;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ConnectServerOnClick : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is not available to other scripts during their Awake.
    /// </summary>
    public static ConnectServerOnClick Instancle;

    // Use this for initialization
    void Start()
    {
        Instancle = this;
    }

    public void RememberAccountClick(UIToggle go)
    {
        Debug.Log(go.value);
    }

    /// <summary>
    /// Starts a fresh connectivity check but returns IsConnect as it stands once the coroutine has
    /// been started.
    /// </summary>
    private bool CheckNetworkConnect()
    {
        StartCoroutine(SocketManage.Instancle.CheckForInternetConnection());
        return SocketManage.Instancle.IsConnect;
    }

    /// <summary>
    /// Shows the loading overlay; ConnectServer hides it when the login reply fails or the
    /// character reply finishes.
    /// </summary>
    public void LoginClick()
    {
        Loading.Instancle.ShowLoading();
        //check network
        if (!SocketManage.Instancle.IsConnect)
        {
            // With no connection, a check is started and nothing is sent, so the user has to click
            // again once connected.
            StartCoroutine(SocketManage.Instancle.CheckForInternetConnection());
            return;
        }

        // Facebook is initialised on each click, before the fields are validated.
        FB.Init(FacebookScript.Instancle.OnInitComplete, FacebookScript.Instancle.OnHideUnity);

        // Both username and password must be non-empty; otherwise the overlay is hidden and no
        // request goes out.
        if (string.IsNullOrEmpty(ConnectServer.Instancle.TxtUserName.value) ||
            string.IsNullOrEmpty(ConnectServer.Instancle.TxtPass.value))
        {
            Loading.Instancle.HideLoading();
            return;
        }

        var json = new JObject
        {
            {"username", ConnectServer.Instancle.TxtUserName.value},
            {"password", ConnectServer.Instancle.TxtPass.value}
        };
        SocketManage.Send(101, json.ToString());
    }

    /// <summary>
    /// Sent by ConnectServer after login or role creation, once UserId and CharaterId are both
    /// cached.
    /// </summary>
    public void ApiClick_103()
    {
        var json = new JObject
        {
            {"userId", CData.Instancle.UserId},
            {"characterId", CData.Instancle.CharaterId}
        };
        SocketManage.Send(103, json.ToString());
    }

    public void ApiClick_1000()
    {
        var json = new JObject
        {
            {"characterId", CData.Instancle.CharaterId}
        };
        SocketManage.Send(1000, json.ToString());
    }

    public void ApiClick_1001()
    {
        Loading.Instancle.ShowLoading();
        // Loading is shown first because the 1001 reply handler hides it.
        if (!CheckNetworkConnect()) return;

        var json = new JObject
        {
            {"characterId", CData.Instancle.CharaterId}
        };
        SocketManage.Send(1001, json.ToString());
    }

    public void ApiClick_1002()
    {
        if (!CheckNetworkConnect()) return;

        var json = new JObject
        {
            {"characterId", CData.Instancle.CharaterId}
        };
        SocketManage.Send(1002, json.ToString());
    }

    public void ApiClick_1003()
    {
        // A spin needs a positive total bet; the gold field is the per-lane stake, e.g. totalBet
        // 50 over 5 lanes sends 10, together with the chosen line ids.
        if (SlotMachine.Instancle.totalBet <= 0 || !CheckNetworkConnect())
            return;

        var json = new JObject
        {
            {"characterId", CData.Instancle.CharaterId},
            {"line", new JArray(LinesTableHandler.LineChoiced.ToArray())},
            {"gold", SlotMachine.Instancle.totalBet/SlotMachine.Instancle.lanes}
        };
        SocketManage.Send(1003, json.ToString());
    }

    public void ApiClick_1004()
    {
        if (!CheckNetworkConnect()) return;

        var json = new JObject
        {
            {"characterId", CData.Instancle.CharaterId}
        };
        SocketManage.Send(1004, json.ToString());
    }

    /// <summary>
    /// Sends the caller's values unchanged under the server's field names.
    /// </summary>
    public void ApiClick_1005(int goldMinus, int totalScore, int lineBid, int goldBid, int totalLineWin)
    {
        if (!CheckNetworkConnect()) return;

        var json = new JObject
        {
            {"characterId", CData.Instancle.CharaterId},
            {"gold", goldMinus},
            {"goldRewardTotal", totalScore},
            {"lineBid", lineBid},
            {"goldBid", goldBid},
            {"lineWin", totalLineWin},
        };
        SocketManage.Send(1005, json.ToString());
    }

    /// <summary>
    /// The reply goes through ConnectServer.PlusMoney, which shows its message and refreshes the
    /// displayed gold.
    /// </summary>
    public void ApiClick_1006(int type)
    {
        if (!CheckNetworkConnect()) return;

        var json = new JObject
        {
            {"characterId", CData.Instancle.CharaterId},
            {"type", type},
        };
        SocketManage.Send(1006, json.ToString());
    }

    public void ApiClick_1007(int count)
    {
        if (!CheckNetworkConnect()) return;

        var json = new JObject
        {
            {"characterId", CData.Instancle.CharaterId},
            {"count", count}
        };
        SocketManage.Send(1007, json.ToString());
    }

    public void ApiClick_1008()
    {
        if (!CheckNetworkConnect()) return;

        var json = new JObject
        {
            {"characterId", CData.Instancle.CharaterId}
        };
        SocketManage.Send(1008, json.ToString());
    }
}
