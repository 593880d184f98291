using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the windows of EGameWindow, each the main bundle's prefab of that name, under the UI root;
/// the newest is on top and takes the back key.
/// </summary>
public class WindowManager
{
    internal static List<WindowBase> windows = new List<WindowBase>();

    public static void show_window(EGameWindow window)
    {
        show_window(window, null, null);
    }

    public static void show_modal_window(EGameWindow window, object parametrs, Action<WindowData> onClose)
    {
        show_window(window, parametrs, onClose);
    }

    public static void show_window(EGameWindow window, object parametrs, Action<WindowData> onClose)
    {
        GameObject go = (GameObject)GameObject.Instantiate(ResourcesManager.instance.LoadPrefab(window.ToString()));
        go.name = window.ToString();
        go.transform.parent = ScreenManager.get_root().transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, -10 * (count_window_in_list() + 1));

        WindowBase window_base = go.GetComponent<WindowBase>();
        window_base.data = new WindowData(window, parametrs, onClose);
        windows.Add(window_base);
        go.SendMessage("OnWindowShow", SendMessageOptions.DontRequireReceiver);
    }

    public static int count_window_in_list()
    {
        windows.RemoveAll(window => window == null);
        return windows.Count;
    }

    public static void press_back()
    {
        if (count_window_in_list() > 0)
        {
            windows[windows.Count - 1].hide();
        }
    }
}

public class WindowData
{
    public EGameWindow window;
    public object parametrs;
    /// <summary>
    /// True once the window is closed with its OK button.
    /// </summary>
    public object returnParametrs = false;
    public Action<WindowData> onClose;

    public WindowData(EGameWindow window, object parametrs, Action<WindowData> onClose)
    {
        this.window = window;
        this.parametrs = parametrs;
        this.onClose = onClose;
    }
}
