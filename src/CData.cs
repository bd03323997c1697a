using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The logged-in player's data and the server's last answers, beside ConnectServer.
/// </summary>
public class CData : MonoBehaviour
{
    public static CData Instancle;

    public long UserId;
    public long CharaterId;
    public string Name;
    public int Gold;
    public int GoldAdd;

    public JObject DtBetHistory;
    /// <summary>The last 1003 answer, kept until SlotMachine has rolled it.</summary>
    public JObject DtRoll;
    public JObject DtBingoHistory;
    public JObject DtTopWin;

    private void Awake()
    {
        Instancle = this;
    }
}
