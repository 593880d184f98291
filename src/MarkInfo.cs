/*
 * Defines a reel symbol read from config JSON, with an optional animation and a payout table
 * attached later by id. A symbol gets its atlas in one of two ways. DownloadAtlas fetches it
 * remotely; its callback stores the atlas, starts the animation's download and invokes the stored
 * completion action. SetAtlas instead takes atlases UISlotController already holds. RationInfo
 * maps the length of a matching run to a payout multiplier.
 */
using System;
using UnityEngine;
using OnePF;

[Serializable]
public class MarkInfo
{
    public int id;
    public string spriteName = string.Empty;
    public UIAtlas spriteAtlas;
    public AnimationInfo animationInfo;
    public RationInfo rationInfo;

    public string atlas_name = string.Empty;
    public EExtraMarkType markType;

    public float chance;

    private Action OnEndInit;

    public MarkInfo(JSON json)
    {
        id = json.ToInt("id");
        spriteName = json.ToString("name");
        atlas_name = json.ToString("atlas");

        // With no "extra" field, markType stays at the enum's default value. Parsing ignores case.
        if (json.fields.ContainsKey("extra"))
        {
            markType = (EExtraMarkType)Enum.Parse(typeof(EExtraMarkType), json.ToString("extra"), true);
        }

        // Without a "chance" field it stays 0, which makes CanInsert almost never succeed.
        if (json.fields.ContainsKey("chance"))
        {
            chance = json.ToFloat("chance");
        }
    }
    
    public bool have_animation { get { return animationInfo != null; } }

    /// <summary>
    /// Draws a float in [0, 1] inclusive and compares it to chance. A chance of 0.25 passes about a
    /// quarter of the time, and a chance of 1 or more always passes.
    /// </summary>
    public bool CanInsert()
    {
        return UnityEngine.Random.Range(0, 1f) <= chance;
    }

    /// <summary>
    /// Stores the callback for OnAtlasDownloaded, so a second call before the first download
    /// finishes replaces it.
    /// </summary>
    public void DownloadAtlas(Action OnEndInit)
    {
        this.OnEndInit = OnEndInit;
        ResourcesDownloader.Download(GetAtlasName(), EResourceType.atlas, OnAtlasDownloaded);
    }

    /// <summary>
    /// The atlas is kept only when its name matches. The animation download is still started for
    /// any atlas sender, and the completion callback runs even if the sender is not an atlas.
    /// </summary>
    private void OnAtlasDownloaded(object sender, EventArgs e)
    {
        if (sender is UIAtlas)
        {
            if (((UIAtlas)sender).name == GetAtlasName())
            {
                spriteAtlas = (UIAtlas)sender;
            }

            if (have_animation)
            {
                animationInfo.DownloadAtlas();
            }
        }

        if (OnEndInit != null)
        {
            OnEndInit();
        }
    }

    private string GetAtlasName()
    {
        return atlas_name;
    }

    /// <summary>
    /// Every mark shares the controller's marksAtlas, so UISlotController.instance must exist
    /// before this runs.
    /// </summary>
    public void SetAtlas()
    {
        UISlotController slot_controller = UISlotController.instance;
        spriteAtlas = slot_controller.marksAtlas;

        if (have_animation)
        {
            animationInfo.SetAtlas();
        }
    }
}

public class AnimationInfo
{
    public int id;

    public string sprite = string.Empty;
    public string atlas_name = string.Empty;
    public string prefix = string.Empty;

    public UIAtlas atlas;

    public float dy = 0;

    public AnimationInfo(JSON json)
    {
        id = json.ToInt("id");
        sprite = json.ToString("sprite");
        atlas_name = json.ToString("atlas");
        prefix = json.ToString("prefix");
    }

    public void DownloadAtlas()
    {
        // An empty atlas name skips the download, and atlas stays unset.
        if (atlas_name != string.Empty)
        {
            ResourcesDownloader.Download(atlas_name, EResourceType.atlas, OnAtlasDownloaded);
        }
    }

    private void OnAtlasDownloaded(object sender, EventArgs e)
    {
        if (!(sender is UIAtlas))
        {
            return;
        }

        if (((UIAtlas)sender).name == atlas_name)
        {
            atlas = (UIAtlas)sender;
        }
    }

    /// <summary>
    /// Only three atlas names are recognised; any other name leaves atlas and dy unchanged. Dy is
    /// the configured shift parsed as a float plus 49, so "10" gives 59. The shift text must
    /// therefore parse as a number.
    /// </summary>
    public void SetAtlas()
    {
        switch (atlas_name)
        {
            case "AnimBonusAtlas":
                atlas = UISlotController.instance.bonusAtlas;
                dy = float.Parse(GameConfData.Instance.m_ExtraLabelShift) + 49;
                break;
            case "AnimScatterAtlas":
                atlas = UISlotController.instance.scatAtlas;
                dy = float.Parse(GameConfData.Instance.m_ExtraLabelShift) + 49;
                break;
            case "AnimWildAtlas":
                atlas = UISlotController.instance.wildAtlas;
                dy = float.Parse(GameConfData.Instance.m_ExtraLabelShift) + 49;
                break;
        }
    }
}

public class RationInfo
{
    public int id;
    public int[] ration = new int[0];

    public RationInfo(JSON json)
    {
        id = json.ToInt("id");
        ration = json.ToArray<int>("ration");
    }

    /// <summary>
    /// Entry deep is the multiplier for a run ending at reel index deep. With ration [0,0,5,20,50],
    /// deep 2 gives 5. Deep at or past the array length gives 0.
    /// </summary>
    public float GetRation(int deep)
    {
        float ret = 0;
        if (deep < ration.Length)
        {
            ret = ration[deep];
        }

        return ret;
    }
}
