// Stand-in for the NGUI toolkit's widgets and helpers: UIWidget, UILabel, UISprite, UISlicedSprite,
// UITexture, UISlider, UICheckbox, UIButton, UIButtonMessage, UIGrid, UIRoot, UICamera, UIAtlas,
// UIFont, UISpriteAnimation, NGUITools, Localization and UILineRenderer. They keep the widgets' state;
// drawing is not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public float alpha { get { return color.a; } set { color.a = value; } }

    /// <summary>Sizes come from the drawn textures, which are not rebuilt; the scale stays.</summary>
    public void MakePixelPerfect() { transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1); }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }
    public string text = string.Empty;
    public UIFont font;
    public Effect effectStyle;
    public Color effectColor = Color.black;
    internal override string Describe() { return "\"" + text + "\""; }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = string.Empty;
    internal override string Describe() { return "sprite " + spriteName + (color.r < 1 ? " (grey)" : ""); }
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget
{
    public Material material;
    internal override string Describe() { return material == null || material.mainTexture == null ? "texture (none)" : "texture " + material.mainTexture.name; }
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
    internal override string Describe() { return "slider " + sliderValue.ToString("0.00", CultureInfo.InvariantCulture); }
}

/// <summary>Starts from startsChecked; a tap toggles it and sends functionName with the new state.</summary>
public class UICheckbox : MonoBehaviour
{
    public bool startsChecked = true;
    public bool isChecked;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    void Start() { isChecked = startsChecked; }

    void OnClick()
    {
        isChecked = !isChecked;
        if (eventReceiver != null) eventReceiver.SendMessage(functionName, isChecked, SendMessageOptions.DontRequireReceiver);
    }

    internal override string Describe() { return isChecked ? "[x]" : "[ ]"; }
}

public class UIButton : MonoBehaviour { }

/// <summary>A tap sends functionName, with this button's object, to target.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public int int_parametr;

    void OnClick()
    {
        if (target != null && !string.IsNullOrEmpty(functionName)) target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }

    internal override string Describe() { return "button"; }
}

/// <summary>
/// repositionNow orders the active children by name and stacks them from the bottom up, so the
/// greatest name stands on top; the children are then listed top first.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
    public float cellHeight = 70;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        List<Transform> rows = transform.children.Where(t => t.gameObject.activeInHierarchy).OrderBy(t => t.name, StringComparer.Ordinal).ToList();
        for (int i = 0; i < rows.Count; i++) rows[i].localPosition = new Vector3(0, i * cellHeight, 0);
        rows.Reverse();
        transform.children.RemoveAll(rows.Contains);
        transform.children.InsertRange(0, rows);
    }
}

public class UIRoot : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch { public Vector2 pos; }
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    public List<string> spriteList = new List<string>();
}

public class UIFont : MonoBehaviour { }

/// <summary>Steps its sprite through the atlas's sprites that start with namePrefix.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 10;
    public string namePrefix = string.Empty;
    List<string> frames = new List<string>();
    float elapsed;

    public void Reinit()
    {
        UISprite sprite = GetComponent<UISprite>();
        frames = sprite == null || sprite.atlas == null ? new List<string>() : sprite.atlas.spriteList.Where(s => s.StartsWith(namePrefix)).ToList();
        elapsed = 0;
    }

    void Update()
    {
        if (frames.Count == 0) return;
        elapsed += Time.deltaTime;
        GetComponent<UISprite>().spriteName = frames[(int)(elapsed * framesPerSecond) % frames.Count];
    }
}

public static class NGUITools
{
    /// <summary>A new child object with the widget, drawn above the parent's other widgets.</summary>
    public static T AddWidget<T>(GameObject parent) where T : UIWidget
    {
        int depth = parent.GetComponentsInChildren<UIWidget>(true).Select(w => w.depth).DefaultIfEmpty(-1).Max() + 1;
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.parent = parent.transform;
        T widget = go.AddComponent<T>();
        widget.depth = depth;
        return widget;
    }
}

/// <summary>Texts by key from the language file Resources/&lt;Language&gt; (key = value lines).</summary>
public class Localization
{
    static Localization current;
    Dictionary<string, string> texts = new Dictionary<string, string>();

    public static Localization instance
    {
        get
        {
            if (current == null)
            {
                current = new Localization();
                TextAsset file = (TextAsset)Resources.Load(PlayerPrefs.GetString("Language", "English"), typeof(TextAsset));
                foreach (string line in file == null ? new string[0] : file.text.Split('\n'))
                    if (line.Contains('=')) current.texts[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return current;
        }
    }

    public string Get(string key) { string text; return texts.TryGetValue(key, out text) ? text : key; }
}

/// <summary>A line through its points, in the sprite of the atlas; MarkAsChanged rebuilds it.</summary>
public class UILineRenderer : UIWidget
{
    public Vector3[] points = new Vector3[0];
    public float lineWidth = 1;
    public UIAtlas atlas;
    public string spriteName = string.Empty;
    int drawnPoints;

    public void MarkAsChanged() { drawnPoints = points.Length; }
    internal override string Describe() { return "line of " + drawnPoints + " points, alpha " + alpha.ToString("0.00", CultureInfo.InvariantCulture); }
}
