using UnityEngine;

/// <summary>
/// Base of every screen. ViewManager makes each screen once, then opens and closes it.
/// </summary>
public abstract class ViewBase : MonoBehaviour
{
    /// <summary>
    /// Values handed to ViewManager.OpenView
    /// </summary>
    public object[] viewArgs;

    /// <summary>
    /// Whether the screen stands alone; the main screen is not
    /// </summary>
    public bool IsMutex { get; set; } = true;

    protected virtual void Awake()
    {
        InitView();
    }

    protected virtual void InitView()
    {
    }

    public virtual void OnRegisterEvent()
    {
    }

    public virtual void OnCancelEvent()
    {
    }

    public virtual void OnOpen()
    {
        gameObject.SetActive(true);
        OnRegisterEvent();
    }

    public virtual void OnClose()
    {
        OnCancelEvent();
        gameObject.SetActive(false);
    }

    public abstract string GetViewName();

    /// <summary>
    /// Wires btnClose to OnClose, for a screen that the player closes
    /// </summary>
    protected void AddCloseButton()
    {
        transform.Find("btnClose").GetComponent<UIButton>().onClick.Add(new EventDelegate(OnClose));
    }
}
