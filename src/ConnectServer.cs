/*
 * Runs the client side of a login and slot-game session over a socket connection, turning numbered
 * server replies into saved settings, player data and UI updates. On startup it loads or creates
 * the remembered account in PlayerPrefs, fills the login fields and subscribes GetMessage to
 * SocketManage's static event. GetMessage parses each reply as JSON and branches on its command
 * number; login replies chain onward (101 to optional 102 to 103) by sending the next request
 * themselves. After login succeeds, Update polls command 1002 every 30 seconds, and the socket
 * layer is pumped from FixedUpdate and closed on quit.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ConnectServer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so ConnectServerOnClick and other scripts can read the login fields and
    /// call into this component.
    /// </summary>
    public static ConnectServer Instancle;

    /// <summary>
    /// Receives SetMoney, SetNamePlayer and SetBingo through SendMessage; most uses check it for
    /// null first.
    /// </summary>
    public GameObject SlotMachine;
    public UIInput TxtUserName, TxtPass;
    public UIToggle RememberCheckmark;

    private SocketManage _skManager;
    /// <summary>
    /// Holds the most recently parsed reply; PlusMoney reads it, so it must be set by the current
    /// message before PlusMoney runs.
    /// </summary>
    private JObject _dataObj;
    /// <summary>
    /// Remembered account as JSON with username, password and remember keys, mirrored in the
    /// RememberAccount PlayerPrefs entry.
    /// </summary>
    private JObject _accountSetting;
    private CData _cdata;

    /// <summary>
    /// Seconds since the last periodic 1002 request; only advances while _isLogin is true.
    /// </summary>
    private float _timerTick;
    private bool _isLogin = false;

    // Use this for initialization
    private void Awake()
    {
        // On first run, writes an empty account with remember off, so the parse and the key
        // lookups in Start below always find a value.
        if (!PlayerPrefs.HasKey("RememberAccount"))
        {
            _accountSetting = new JObject
            {
                {"username",string.Empty},
                {"password",string.Empty},
                {"remember",false},
            };
            PlayerPrefs.SetString("RememberAccount", _accountSetting.ToString());
            PlayerPrefs.Save();
        }
        _accountSetting = JObject.Parse(PlayerPrefs.GetString("RememberAccount"));


        Instancle = this;
        _skManager = gameObject.GetComponent<SocketManage>();
        _skManager._init();
        _cdata = gameObject.GetComponent<CData>();

        // The event is static, so OnDestroy must remove this handler or the event keeps calling a
        // destroyed component.
        SocketManage.AddEventListener += GetMessage;

        StartCoroutine(SocketManage.Instancle.CheckForInternetConnection());
    }

    void Start()
    {
        TxtUserName.value = _accountSetting["username"].ToString();
        TxtPass.value = _accountSetting["password"].ToString();
        RememberCheckmark.value = (bool) _accountSetting["remember"];
    }

    // Update is called once per frame
    void Update()
    {
        if (!_isLogin) return;
        _timerTick += Time.deltaTime;
        // The counter is reset to zero rather than reduced by 30, so time past the threshold in
        // that frame is dropped, e.g. 30.02 becomes 0.
        if (_timerTick >= 30f)
        {
            _timerTick = 0f;
            ConnectServerOnClick.Instancle.ApiClick_1002();
        }
    }

    void FixedUpdate()
    {
        // The socket layer has no update loop of its own here, so it is driven from this
        // component's fixed timestep.
        SocketManage.FixedUpdate();
    }

    void OnApplicationQuit()
    {
        SocketManage.Close();
    }

    private void OnDestroy()
    {
        SocketManage.AddEventListener -= GetMessage;
    }

    /// <summary>
    /// The message body is UTF-8 JSON; the command number picks the branch, and numbers with no
    /// case are ignored.
    /// </summary>
    void GetMessage(MessageData msg)
    {
        int cmd = msg.body.iCommand;
        string strData = System.Text.Encoding.UTF8.GetString(msg.body.body);

        switch (cmd)
        {
            // Login reply: on failure the fields are cleared and the loading overlay is hidden,
            // ending the chain.
            case 101:
                _dataObj = JObject.Parse(strData);
                Debug.Log(_dataObj.ToString());

                if (!(bool)_dataObj["result"])
                {
                    _isLogin = false;
                    TxtUserName.value = string.Empty;
                    TxtPass.value = string.Empty;
                    StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));
                    Loading.Instancle.HideLoading();
                    return;
                }

                _isLogin = true;
                // Only the username is kept when remember is checked; the password is always
                // stored empty, so Start refills only the username next time.
                JObject saveAccount = RememberCheckmark.value ? new JObject
                    {
                        {"username", TxtUserName.value},
                        {"password",string.Empty},
                        {"remember",RememberCheckmark.value},
                    } : new JObject
                    {
                        {"username", string.Empty},
                        {"password",string.Empty},
                        {"remember",RememberCheckmark.value},
                    };
                PlayerPrefs.SetString("RememberAccount", saveAccount.ToString());
                PlayerPrefs.Save();

                _cdata.UserId = (long) _dataObj["data"]["userId"];

                // An account with a role goes straight to 103; one without creates a role named
                // after the username through 102, whose reply then sends 103.
                if ((bool) _dataObj["data"]["hasRole"])
                {
                    _cdata.CharaterId = (long) _dataObj["data"]["characterId"];
                    ConnectServerOnClick.Instancle.ApiClick_103();
                }
                else
                {
                    var json = new JObject();
                    json["userId"] = CData.Instancle.UserId;
                    json["rolename"] = TxtUserName.value;
                    SocketManage.Send(102, json.ToString());
                }

                break;

            // Role creation reply; stores the new character id before requesting 103, which reads
            // it.
            case 102:
                _dataObj = JObject.Parse(strData);
                Debug.Log(_dataObj);

                if (!(bool) _dataObj["result"])
                {
                    StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));
                    Loading.Instancle.HideLoading();
                    return;
                }

                CData.Instancle.CharaterId = (long) _dataObj["data"]["newCharacterId"];
                ConnectServerOnClick.Instancle.ApiClick_103();
                break;
            // Character reply: final step of login, which loads name and gold, starts the bingo
            // poll and hides the overlay.
            case 103:
                _dataObj = JObject.Parse(strData);
                
                if (!(bool) _dataObj["result"])
                {
                    StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));
                    Loading.Instancle.HideLoading();
                    return;
                }

                CData.Instancle.Name = _dataObj["data"]["name"].ToString();
                CData.Instancle.Gold = (int) _dataObj["data"]["gold"];
                
                // Sends 1002 right away, so the first SetBingo does not wait for the 30-second
                // timer in Update.
                ConnectServerOnClick.Instancle.ApiClick_1002();

                if (SlotMachine != null)
                {
                    SlotMachine.SendMessage("SetMoney", CData.Instancle.Gold, SendMessageOptions.DontRequireReceiver);
                    SlotMachine.SendMessage("SetNamePlayer", CData.Instancle.Name, SendMessageOptions.DontRequireReceiver);
                }

                // Slides this panel to y 1222 over half a second, moving the login UI out of view.
                Helper.TweenMove(gameObject.transform, gameObject.transform.localPosition, new Vector3(0, 1222, 0), 0.5f);

                FacebookScript.Instancle.CallFbCountFriend();

                Loading.Instancle.HideLoading();
                break;

            // Parsed and checked only; nothing else is done with the reply.
            case 1000:
                _dataObj = JObject.Parse(strData);
                if (!(bool) _dataObj["result"])
                    return;

                break;
            case 1001:
                _dataObj = JObject.Parse(strData);
                Loading.Instancle.HideLoading();
                // Any() comes from System.Linq over the data token's children, so an empty array
                // or object counts as no history and shows the server message instead.
                if (!(bool) _dataObj["result"] || !_dataObj["data"].Any() )
                {
                    StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));
                    return;
                }
                    
                CData.Instancle.DtBetHistory = _dataObj;
                HistoryBet.Instancle.Init(_dataObj);
                break;
            case 1002:
                _dataObj = JObject.Parse(strData);

                if (!(bool) _dataObj["result"])
                {
                    StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));
                    return;
                }

				// The data field must hold an integer for the cast to succeed.
				SlotMachine.SendMessage("SetBingo", (int)_dataObj["data"], SendMessageOptions.DontRequireReceiver);


                break;
            case 1003:
                _dataObj = JObject.Parse(strData);

                if (!(bool) _dataObj["result"])
                {
                    StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));
                    return;
                }

                CData.Instancle.DtRoll = _dataObj;
                // goldAdd is read from the top level of the reply, not from its data object.
                CData.Instancle.GoldAdd = (int) CData.Instancle.DtRoll["goldAdd"];
                
                break;
            case 1004:
                _dataObj = JObject.Parse(strData);
                Loading.Instancle.HideLoading();
                
                if (!(bool) _dataObj["result"] || !_dataObj["data"].Any())
                {
                    StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));
                    return;
                }

                CData.Instancle.DtBingoHistory = _dataObj;
                HistoryBingo.Instancle.Init(_dataObj);
                break;
            // Parsed only, with no result check.
            case 1005:
                _dataObj = JObject.Parse(strData);
                break;

            // Commands 1006 and 1007 share one success path that shows the message and refreshes
            // gold.
            case 1006:

                _dataObj = JObject.Parse(strData);
                
                if (!(bool) _dataObj["result"])
                {
                    StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));
                    return;
                }

                PlusMoney();
                break;

            case 1007:
                
                _dataObj = JObject.Parse(strData);
                if (!(bool) _dataObj["result"])
                {
                    StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));
                    return;
                }

                PlusMoney();
                break;
            case 1008:
                _dataObj = JObject.Parse(strData);
                Loading.Instancle.HideLoading();
                if (!(bool)_dataObj["result"] || !_dataObj["data"].Any())
                {
                    StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));
                    return;
                }

                CData.Instancle.DtTopWin = _dataObj;
                HistoryTopWin.Instancle.Init(_dataObj);
                break;
        }
    }

    /// <summary>
    /// Shows the reply's message, then replaces the cached gold only when the reply carries a gold
    /// value, and pushes the cached gold to the slot machine either way.
    /// </summary>
    private void PlusMoney()
    {
        StartCoroutine(ToastController.Instancle.ShowMessage(0f, _dataObj["message"].ToString()));

        if (!Helper.JTokenIsNullOrEmpty(_dataObj["gold"]))
            CData.Instancle.Gold = (int)_dataObj["gold"];

        if (SlotMachine != null)
            SlotMachine.SendMessage("SetMoney", CData.Instancle.Gold, SendMessageOptions.DontRequireReceiver);
    }
}
