/*
 * Rolls one reel column of seven tiles by one step. The first tile moves to the end with a new
 * symbol, and every tile then tweens to its new slot.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Line : MonoBehaviour
{
    public int idx;
    public Tile[] items;

    public void RollCells(bool isLinear)
    {
        var reset = new List<Tile>();
        var pos = 0;
        const int newPos = 7;

        for (var i = 1; i < 7; i++)
        {
            reset.Add(items[i]);
            items[i].idx = pos++;
        }

        for (var i = 0; i < 1; i++)
        {
            reset.Add(items[i]);
            items[i].idx = pos++;
            items[i].MoveTo(newPos);
            var totalSymbol = PayData.totalSymbols;
            // Columns 0 and 4 draw from one symbol fewer, which leaves out the last symbol index.
            if (idx == 0 || idx == 4)
            {
                totalSymbol--;
            }
            items[i].SetTileType(Random.Range(0, totalSymbol) % totalSymbol);

            if (!isLinear)
            {
                // Outside linear mode, the symbol is a random digit of PayData.StringIcon with 5
                // removed. DataCol entries for this column then set fixed rows, and an icon of -1
                // means a random pick from 0 to 4 or 6.
                items[i].SetTileType(Helper.RandomPos(PayData.StringIcon.Replace("5", string.Empty)));
                var data = SlotMachine.DataCol[idx.ToString()];
                if (!Helper.JTokenIsNullOrEmpty(data))
                {
                    foreach (var entry in data)
                    {
                        var icon = ((int) entry["icon"] == -1) ? Helper.RandomPos("012346") : (int) entry["icon"];
                        // items is still in pre-roll order here. So hang h lands on the tile that
                        // ends at slot h − 1, and hang 0 lands on the recycled tile.
                        items[(int)entry["hang"]].SetTileType(icon);
                    }
                }
            }
        }

        items = reset.ToArray();

        // tween and goodbye to new added cell
        for (var i = 0; i < 7; i++)
        {
            items[i].TweenMoveTo(i, isLinear);
        }
    }
}
