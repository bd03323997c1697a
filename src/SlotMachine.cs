using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class SlotMachine : MonoBehaviour
{
    public static SlotMachine Instancle;
    /// <summary>The roll being landed: the "data" of the 1003 answer, keyed by reel index.</summary>
    public static JObject DataCol;

    public const int RollSteps = 10;

    public Line[] Lines;
    public LinesTableHandler[] LineButtons;
    public HighlightLine PayLines;
    public UILabel Money, PlayerName, Bingo, TotalBet;

    public int totalBet;
    public int lanes;
    public bool isInput = true;

    private void Awake()
    {
        Instancle = this;
    }

    void Start()
    {
        for (var i = 0; i < LineButtons.Length; i++)
            LineButtons[i].Init(i);
        SetBet();
    }

    void Update()
    {
        if (isInput && CData.Instancle.DtRoll != null)
            StartCoroutine(Roll());
    }

    /// <summary>
    /// Spins every reel a few linear steps, lands the server's icons, shows a winning line, then books
    /// the result with 1005.
    /// </summary>
    private IEnumerator Roll()
    {
        isInput = false;
        HighlightLineWin.Instancle.SetVisible(0);
        PayLines.SetVisible(false);
        DataCol = (JObject) CData.Instancle.DtRoll["data"];

        for (var step = 0; step < RollSteps; step++)
        {
            foreach (var line in Lines)
                line.RollCells(true);
            yield return new WaitForSeconds(Tile.StepTime);
        }
        foreach (var line in Lines)
            line.RollCells(false);
        yield return new WaitForSeconds(Tile.LandTime);

        ShowWinLine();
        CData.Instancle.Gold += CData.Instancle.GoldAdd - totalBet;
        SetMoney(CData.Instancle.Gold);
        ConnectServerOnClick.Instancle.ApiClick_1005(totalBet, CData.Instancle.GoldAdd, lanes, totalBet / lanes,
            (int) CData.Instancle.DtRoll["lineWin"]);
        CData.Instancle.DtRoll = null;
        isInput = true;
    }

    /// <summary>Shows the first chosen line that pays, on WinLines and drawn through the reels.</summary>
    private void ShowWinLine()
    {
        foreach (var line in LinesTableHandler.LineChoiced)
        {
            if (LinePay(line, (reel, row) => Lines[reel].items[row + 2].type) == 0)
                continue;

            HighlightLineWin.Instancle.SetVisible(line);
            PayLines.path = new Vector3[Lines.Length];
            for (var reel = 0; reel < Lines.Length; reel++)
            {
                var cell = Lines[reel].items[PayData.LineInit[line - 1, reel] + 2];
                PayLines.path[reel] = Lines[reel].transform.localPosition + cell.transform.localPosition;
            }
            PayLines.DrawLines();
            return;
        }
    }

    /// <summary>
    /// What a line pays per gold bet: PayData.table for reel 0's icon and the number of reels from the
    /// left that show it on the line's rows. iconAt(reel, row) gives the icon at row 0 to 2.
    /// </summary>
    public static int LinePay(int line, Func<int, int, int> iconAt)
    {
        var icon = iconAt(0, PayData.LineInit[line - 1, 0]);
        var count = 1;
        while (count < 5 && iconAt(count, PayData.LineInit[line - 1, count]) == icon)
            count++;
        return PayData.table[icon, count - 1];
    }

    /// <summary>The total bet is the chosen lines times the per-line bet.</summary>
    public void SetBet()
    {
        totalBet = lanes * PayData.betting[0];
        TotalBet.text = totalBet.ToString();
    }

    void SetMoney(int money)
    {
        Money.text = money.ToString();
    }

    void SetNamePlayer(string playerName)
    {
        PlayerName.text = playerName;
    }

    void SetBingo(int bingo)
    {
        Bingo.text = bingo.ToString();
    }
}
