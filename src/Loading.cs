/*
 * Shows and hides the loading spinner through one shared instance. A hide takes effect only after
 * a short delay, and Start calls HideLoading so the spinner begins hidden.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Loading : MonoBehaviour
{
    public static Loading Instancle;
    public bool IsShow;
    private UI2DSprite _sprite;
    private UI2DSpriteAnimation _animator;

    private void Awake()
    {
        Instancle = this;
    }

    void Start()
    {
        _sprite = GetComponent<UI2DSprite>();
        _animator = GetComponent<UI2DSpriteAnimation>();
        HideLoading();
    }

    public void ShowLoading()
    {
        // The object is activated before anything else, because HideLoading deactivates it and
        // does nothing while it is inactive.
        NGUITools.SetActive(gameObject, true);
        StopAllCoroutines();
        _sprite.enabled = true;
        IsShow = true;
        _animator.Play();
    }

    public void HideLoading()
    {
        // Coroutines cannot start on an inactive object. The hide lands 0.3 s later, unless a
        // ShowLoading inside that delay cancels it.
        if (!gameObject.activeInHierarchy)
            return;

        StartCoroutine(Helper.DelayAction(0.3f, () =>
        {
            _animator.Pause();
            _sprite.enabled = false;
            IsShow = false;
            NGUITools.SetActive(gameObject, false);
        }));
    }
}
