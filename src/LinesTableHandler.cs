/*
 * Toggles bet lines. Each button adds or removes its 1-based LineNumber in the static LineChoiced
 * that all buttons share, then rebuilds PayData.LineRoll and the bet.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinesTableHandler : MonoBehaviour
{
    public static LinesTableHandler Instancle;
    public int LineNumber;
    public Sprite[] Sprites;
    public static List<int> LineChoiced = new List<int>();

    public void Init(int index)
    {
        Instancle = this;
        gameObject.GetComponent<UI2DSprite>().sprite2D = Sprites[index];
    }

    void OnClick()
    {
        // Clicks are ignored while the machine is not taking input.
        if (!SlotMachine.Instancle.isInput)
            return;

        if (LineChoiced.Exists(i => i == LineNumber))
        {
            LineChoiced.Remove(LineNumber);
            transform.FindChild("choice").GetComponent<UI2DSprite>().enabled = false;
        }
        else
        {
            LineChoiced.Add(LineNumber);
            transform.FindChild("choice").GetComponent<UI2DSprite>().enabled = true;
        }
        LineChoiced.Sort();
        InitLineRoll();
        SlotMachine.Instancle.SetBet();
    }

    public static void InitLineRoll()
    {
        PayData.LineRoll = new int[LineChoiced.Count, 5];
        for (var i = 0; i < LineChoiced.Count; i++)
        {
            for (var j = 0; j < 5; j++)
            {
                PayData.LineRoll[i, j] = PayData.LineInit[LineChoiced[i] - 1, j];
            }
        }
        SlotMachine.Instancle.lanes = PayData.LineRoll.GetLength(0);
    }
}
