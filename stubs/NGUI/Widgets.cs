// Stand-in for NGUI's widgets and controls (global namespace, as NGUI is): labels, sprites,
// textures, the progress bar, buttons and text inputs keep the state the game's scripts set.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
    float current;

    public float value { get => current; set => current = Mathf.Clamp01(value); }
}

/// <summary>A button; its look is the widget on the same object. The host does not click a disabled one.</summary>
public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;

    /// <summary>The On Click list set in the scene; runs when the enabled button is tapped.</summary>
    public List<EventDelegate> onClick = new List<EventDelegate>();
    string normal = "";
    Color normalColor = Color.white;

    public string normalSprite
    {
        get => normal;
        set
        {
            normal = value;
            var sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    public Color defaultColor
    {
        get => normalColor;
        set
        {
            normalColor = value;
            var widget = GetComponent<UIWidget>();
            if (widget != null) widget.color = value;
        }
    }

    void OnClick()
    {
        if (isEnabled) foreach (var d in onClick) d.Execute();
    }
}

/// <summary>A text input; the host sets value, then calls Submit.</summary>
public class UIInput : MonoBehaviour
{
    public string value = "";
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    public void Submit()
    {
        foreach (var d in onSubmit.ToArray()) d.Execute();
    }
}
