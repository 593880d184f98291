using System.Collections.Generic;
using UnityEngine;

public class UIBarabanTools
{
    /// <summary>
    /// A reel under the slot controller at the reel's position, one sprite per mark.
    /// </summary>
    public static UIBaraban GenerateBaraban(BarabanInfo info, UISlotController controller, List<MarkInfo> marks)
    {
        GameObject go = new GameObject("Baraban_" + info.id);
        go.transform.parent = controller.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = info.pos;

        UIBaraban baraban = go.AddComponent<UIBaraban>();
        baraban.Init(info, controller, marks);
        return baraban;
    }
}

/// <summary>
/// One reel: a sprite per visible row plus one below. Spin rolls through the strip in the reel's
/// direction and stops by itself on the strip's last marks, row j showing the j-th mark from the
/// end, as SpinResult reads it; Stop ends the roll early on the same marks.
/// </summary>
public class UIBaraban : MonoBehaviour
{
    public float markHeight = 150;

    private BarabanInfo info;
    private UISlotController controller;
    private List<UIBarabanSprite> sprites = new List<UIBarabanSprite>();
    private List<MarkInfo> strip = new List<MarkInfo>();
    private bool spinning;
    private float elapsed;
    private float spin_time;
    private float stop_time = -1;

    internal void Init(BarabanInfo info, UISlotController controller, List<MarkInfo> marks)
    {
        this.info = info;
        this.controller = controller;
        for (int j = 0; j < marks.Count; j++)
        {
            GameObject go = new GameObject("Mark_" + j);
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, -j * markHeight, 0);
            go.AddComponent<UISprite>();
            sprites.Add(go.AddComponent<UIBarabanSprite>());
        }
        InitMarkList(marks);
        ShowMarks(0);
    }

    public void InitMarkList(List<MarkInfo> marks)
    {
        strip = marks;
    }

    public void Spin(float time, float delay)
    {
        spin_time = time + delay;
        elapsed = 0;
        stop_time = -1;
        spinning = true;
    }

    public void Stop(float delay)
    {
        if (spinning && stop_time < 0)
        {
            stop_time = elapsed + delay;
        }
    }

    private void Update()
    {
        if (!spinning)
        {
            return;
        }

        elapsed += Time.deltaTime;
        if (elapsed >= spin_time || (stop_time >= 0 && elapsed >= stop_time))
        {
            spinning = false;
            ShowMarks(0);
            SoundManager.PlayFX("reel_stop");
            controller.OnBarabanStopped();
            return;
        }

        float rolled = SlotTweenManager.get_curve(ETweenType.baraban_spin).Evaluate(elapsed / spin_time);
        ShowMarks(Mathf.RoundToInt((1 - rolled) * (strip.Count - sprites.Count)));
    }

    /// <summary>
    /// Each row shows the mark shift places before its last one, on the side the reel comes from.
    /// </summary>
    private void ShowMarks(int shift)
    {
        for (int j = 0; j < sprites.Count; j++)
        {
            int index = strip.Count - 1 - j + (info.rotate_direction == ERotateDirection.up ? shift : -shift);
            sprites[j].SetMark(strip[(index % strip.Count + strip.Count) % strip.Count]);
        }
    }

    public UIBarabanSprite GetSpriteById(int id)
    {
        return sprites[id];
    }

    public Vector3 GetSpritePosition(int id)
    {
        return sprites[id].transform.position;
    }

    public void AnimateSprite(int id)
    {
        SlotTweenScale tween = SlotTweenScale.Begin(sprites[id].gameObject, ETweenType.mark_won, Vector3.one);
        tween.eventReciever = gameObject;
        tween.functionName = "OnSpriteAnimated";
    }

    private void OnSpriteAnimated()
    {
        foreach (UIBarabanSprite sprite in sprites)
        {
            sprite.transform.localScale = Vector3.one;
        }
    }
}

/// <summary>
/// One mark on a reel, drawn as a sprite of the mark's atlas.
/// </summary>
public class UIBarabanSprite : MonoBehaviour
{
    public MarkInfo mark;

    public void SetMark(MarkInfo mark)
    {
        this.mark = mark;
        UISprite sprite = GetComponent<UISprite>();
        sprite.atlas = mark.spriteAtlas;
        sprite.spriteName = mark.spriteName;
    }
}
