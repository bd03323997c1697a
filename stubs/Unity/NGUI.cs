// Stand-in for NGUI, the UI plug-in: the widgets, buttons, toggles, event delegates and tools that the
// project's scripts call, doing their work on the stand-in engine (a click runs a button's delegates).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;

    internal override string Describe()
    {
        return "label \"" + text + "\"" + (enabled ? string.Empty : " off");
    }
}

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;

    internal override string Describe()
    {
        return "input \"" + value + "\"";
    }
}

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private bool _value;

    /// <summary>A change runs onChange.</summary>
    public bool value
    {
        get { return _value; }
        set
        {
            if (_value == value)
                return;
            _value = value;
            EventDelegate.Execute(onChange);
        }
    }

    private void OnClick()
    {
        value = !value;
    }

    internal override string Describe()
    {
        return "toggle " + _value;
    }
}

public class UIButton : MonoBehaviour
{
    public Sprite normalSprite2D, pressedSprite2D;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick()
    {
        if (enabled)
            EventDelegate.Execute(onClick);
    }

    internal override string Describe()
    {
        return normalSprite2D == null ? null : "button " + normalSprite2D.name;
    }
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;

    internal override string Describe()
    {
        return "sprite " + (sprite2D == null ? "none" : sprite2D.name) + (enabled ? string.Empty : " off");
    }
}

public class UI2DSpriteAnimation : MonoBehaviour
{
    public bool isPlaying;

    public void Play()
    {
        // Only the flag changes here and no sprite frames are cycled, unlike NGUI, whose animation
        // steps through its frames while playing.
        isPlaying = true;
    }

    public void Pause()
    {
        isPlaying = false;
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 100f;

    /// <summary>Lays the active children out in a column, cellHeight apart.</summary>
    public void Reposition()
    {
        // Only one unsorted column is laid out here, with no cellWidth or line wrap; NGUI's UIGrid
        // can also sort its children and arrange them in rows.
        var y = 0f;
        foreach (var child in transform.Children.Where(c => c.gameObject.activeSelf))
        {
            child.localPosition = new Vector3(0, y);
            y -= cellHeight;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
        transform.localPosition = Vector3.zero;
    }
}

public class UIToggledObjects : MonoBehaviour
{
    /// <summary>
    /// The list is only stored here; NGUI's UIToggledObjects hooks its toggle's onChange and
    /// switches these objects along with it.
    /// </summary>
    public List<GameObject> activate = new List<GameObject>();
}

/// <summary>A method of a target behaviour, with a value for each of the method's parameters.</summary>
public class EventDelegate
{
    public class Parameter
    {
        public object value;
    }

    private readonly MonoBehaviour _target;
    private readonly MethodInfo _method;
    public Parameter[] parameters;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        _target = target;
        _method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        parameters = _method.GetParameters().Select(p => new Parameter()).ToArray();
    }

    public void Execute()
    {
        _method.Invoke(_target, parameters.Select(p => p.value).ToArray());
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var eventDelegate in list.ToArray())
            eventDelegate.Execute();
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}
