/*
 * Shows one bet history row. The total bet is derived as bet times lines, so a bet of 100 on 20
 * lines shows 2000.
 */
using System.Globalization;
using UnityEngine;

public class HistoryItemBet : MonoBehaviour
{
    public UILabel Stt, Bet, TotalLine, TotalBet, GoldWin, Datetime;

    public void Init(int index, int bet, int totalLine, int goldWin, string dateTime)
    {
        Stt.text = index.ToString(CultureInfo.InvariantCulture);
        Bet.text = bet.ToString(CultureInfo.InvariantCulture);
        TotalLine.text = totalLine.ToString(CultureInfo.InvariantCulture);
        TotalBet.text = string.Format("{0}", bet*totalLine);
        GoldWin.text = goldWin.ToString(CultureInfo.InvariantCulture);
        Datetime.text = dateTime;
    }
}
