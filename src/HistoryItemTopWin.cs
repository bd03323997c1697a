/*
 * Builds a top-win notice that shows at most the first three letters of the name, as in "Alb***",
 * and the gold with thousands grouping.
 */
using System;
using UnityEngine;

public class HistoryItemTopWin : MonoBehaviour
{
    public UILabel Content;
    
    public void Init(string characterName, int goldWin)
    {
        Content.text = string.Format("Chúc mừng {0}*** đã may mắn nhận được phần thưởng {1:#,##0} vàng", characterName.Substring(0, Math.Min(3, characterName.Length)), goldWin);
    }
}
