/*
 * Shows at most one of its child sprites at a time to mark a winning line.
 */
using UnityEngine;

public class HighlightLineWin : MonoBehaviour
{
    public static HighlightLineWin Instancle;
    public UI2DSprite[] Lines;
    
    void Start()
    {
        Instancle = this;
        Lines = GetComponentsInChildren<UI2DSprite>();
        foreach (var line in Lines)
        {
            line.enabled = false;
        }
    }

    public void SetVisible(int idx)
    {
        for (var i = 0; i < Lines.Length; i++)
        {
            // idx is 1-based: 3 shows Lines[2], and 0 hides every line.
            Lines[i].enabled = (i == (idx - 1));
        }
    }
}
