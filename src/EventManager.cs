using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the menu's view handlers by index; each one registers itself in Awake.
/// </summary>
public static class EventManager
{
    private static readonly Dictionary<int, ViewHandler> handlers = new Dictionary<int, ViewHandler>();

    public static void Register(ViewHandler handler)
    {
        handlers[handler.index] = handler;
    }

    public static ViewHandler GetViewHandler(int index)
    {
        return handlers[index];
    }
}

/// <summary>
/// A menu view that steps aside while the settings panel is open. View 0 is the map select panel.
/// </summary>
public class ViewHandler : MonoBehaviour
{
    public int index;
    public GameObject view;

    protected void Awake()
    {
        EventManager.Register(this);
    }

    public void Setting()
    {
        view.SetActive(false);
    }
}
