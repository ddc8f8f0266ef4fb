/*
 * Keeps a set of health views and applies show, hide, enable or disable to all registered views at
 * once. Registering a view twice has no effect, and TryRemove ignores views that were never
 * registered.
 */
using System.Collections.Generic;
using SceneMain.Prefabs;

public class HealthViewController
{
    private readonly HashSet<BaseHealthView> _items;

    public HealthViewController()
    {
        _items = new HashSet<BaseHealthView>();
    }

    public void Register(BaseHealthView healthView)
    {
        _items.Add(healthView);
    }

    public void TryRemove(BaseHealthView healthView)
    {
        if (_items.Contains(healthView))
            _items.Remove(healthView);
    }

    public void ShowAll()
    {
        foreach (var view in _items)
        {
            view.ShowBars();
        }
    }

    public void HideAll()
    {
        foreach (var view in _items)
        {
            view.HideBars(false);
        }
    }

    public void DisableAll()
    {
        foreach (var view in _items)
        {
            view.Disable();
        }
    }

    public void EnableAll()
    {
        foreach (var view in _items)
        {
            view.Enable();
        }
    }
}
