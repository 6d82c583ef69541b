using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes each screen once under the UI root, and opens it
/// </summary>
public class ViewManager
{
    private const string ViewPath = "Prefab/Game/UI/View/";

    private readonly Dictionary<string, ViewBase> views = new Dictionary<string, ViewBase>();

    public T OpenView<T>(string viewName, params object[] args) where T : ViewBase
    {
        if (!views.TryGetValue(viewName, out var view) || view == null)
        {
            view = Object.Instantiate(ResourceManager.Load<T>(ViewPath + viewName));
            view.transform.parent = GameManager.Instance.uiRoot;
            view.name = viewName;
            views[viewName] = view;
        }

        view.viewArgs = args;
        view.OnOpen();
        return (T) view;
    }

    /// <summary>
    /// The screen, or null when it was never opened
    /// </summary>
    public T GetView<T>(string viewName) where T : ViewBase
    {
        views.TryGetValue(viewName, out var view);
        return view as T;
    }
}
