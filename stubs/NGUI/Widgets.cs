// Stand-in for NGUI's widgets, written from the game's calls (not from NGUI's code). Nothing is
// drawn: a widget holds what the game sets on it.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha = 1f;
    public int height = 20;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
}

public class UIPanel : MonoBehaviour
{
    public int depth;
}

/// <summary>
/// A button: a tap (the OnClick message) runs its onClick list. isEnabled only greys it.
/// </summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    private void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var eventDelegate in list.ToArray())
        {
            eventDelegate.callback();
        }
    }
}
