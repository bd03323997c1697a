using System.Collections;
using UnityEngine;

public class ToastController : MonoBehaviour
{
    public static ToastController Instancle;
    public float ShowTime = 2f;
    private UILabel _label;

    private void Awake()
    {
        Instancle = this;
        _label = GetComponent<UILabel>();
        _label.enabled = false;
    }

    /// <summary>
    /// Must run as a coroutine: after delay the label shows the message, and ShowTime later it is
    /// hidden again.
    /// </summary>
    public IEnumerator ShowMessage(float delay, string message)
    {
        yield return new WaitForSeconds(delay);
        _label.text = message;
        _label.enabled = true;
        yield return new WaitForSeconds(ShowTime);
        _label.enabled = false;
    }
}
