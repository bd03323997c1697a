using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// One cell of a reel. Slot pos sits at local y = -pos × PayData.Height; slots 2 to 4 are the rows
/// that show.
/// </summary>
public class Tile : MonoBehaviour
{
    public const float StepTime = 0.1f;
    public const float LandTime = 0.5f;

    public int idx;
    public int type;
    public Sprite[] Icons;

    public void SetTileType(int tileType)
    {
        type = tileType;
        GetComponent<UI2DSprite>().sprite2D = Icons[tileType];
    }

    public void MoveTo(int pos)
    {
        transform.localPosition = SlotPosition(pos);
    }

    /// <summary>Linear steps take StepTime; the eased-out landing takes LandTime.</summary>
    public void TweenMoveTo(int pos, bool isLinear)
    {
        var parms = new TweenParms()
            .Prop("localPosition", SlotPosition(pos))
            .Ease(isLinear ? EaseType.Linear : EaseType.EaseOutQuad);
        HOTween.To(transform, isLinear ? StepTime : LandTime, parms);
    }

    private Vector3 SlotPosition(int pos)
    {
        return new Vector3(transform.localPosition.x, -pos * PayData.Height, transform.localPosition.z);
    }
}
