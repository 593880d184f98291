/*
 * One long scenario checks where game resources come from and how long they stay cached. Names in
 * the Resources folder load at once; others come from a name.u3d bundle supplied through
 * AssetBundle and arrive only after a frame. Unload, or destroying the owning object, drops them
 * from the cache. The scenario then follows the marks atlas into the slots screen, the components
 * that put atlases and textures on their widgets, and WebTextureDownloader's callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ResourceTests
{
    [Fact]
    public void ResourcesComeFromResourcesElseTheirOwnBundleAndTheComponentsPutThemOn()
    {
        Game.Start();
        List<object> got = new List<object>();
        // A Resources texture reaches its callback during Download itself: got[0] is read before
        // any frame runs.
        ResourcesDownloader.Download("wheel_gold", EResourceType.texture, (sender, e) => got.Add(sender));
        Assert.Equal("wheel_gold", ((Texture2D)got[0]).name);

        got.Clear();
        Texture2D bundled = new Texture2D { name = "bundled" };
        AssetBundle.Supply("bundled.u3d", new[] { bundled });
        // Two requests for one bundled name both stay pending until the next frame, then each
        // callback receives the same texture.
        ResourcesDownloader.Download("bundled", EResourceType.texture, (sender, e) => got.Add(sender));
        ResourcesDownloader.Download("bundled", EResourceType.texture, (sender, e) => got.Add(sender));
        Assert.Empty(got);
        Engine.Step(1 / 30f);
        Assert.Equal(new object[] { bundled, bundled }, got);
        Assert.Same(bundled, ResourcesDownloader.GetFromCache("bundled"));
        ResourcesDownloader.Unload("bundled", EResourceType.texture);
        Assert.Null(ResourcesDownloader.GetFromCache("bundled"));

        // A null callback is accepted; the missing bundle shows up only as a logged error naming
        // the file and the resource type.
        ResourcesDownloader.Download("absent", EResourceType.sound, null);
        Engine.Step(1 / 30f);
        Assert.Contains(Game.Log, l => l.StartsWith("Error load bundle - Couldn't open file") && l.EndsWith("absent.u3d  sound"));
        // The failed load does not block a retry: once the bundle exists, a second Download caches
        // it.
        AudioClip late = new AudioClip("absent", 1);
        AssetBundle.Supply("absent.u3d", new[] { late });
        ResourcesDownloader.Download("absent", EResourceType.sound, null);
        Engine.Step(1 / 30f);
        Assert.Same(late, ResourcesDownloader.GetFromCache("absent"));

        Assert.NotNull(ResourcesManager.instance.LoadPrefab("wnd_shop"));
        Assert.Equal(40f, ResourcesManager.instance.LoadSound("slot_theme").length);

        UISlotController slot = Game.Play();
        Assert.Equal("MarksAtlas", slot.marksAtlas.spriteMaterial.mainTexture.name);
        Assert.Same(slot.marksAtlas, slot.barabans[0].GetSpriteById(0).GetComponent<UISprite>().atlas);
        // Leaving the slots screen, plus one more frame, releases the marks atlas from the cache.
        Game.Click("btn_lobby");
        Engine.Step(1 / 30f);
        Assert.Null(ResourcesDownloader.GetFromCache("MarksAtlas"));

        GameObject go = new GameObject("widgets");
        UISprite sprite = go.AddComponent<UISprite>();
        UICachedAtlasDownloader cached = go.AddComponent<UICachedAtlasDownloader>();
        cached.atlas_name = "MarksAtlas";
        cached.sprite_name = "seven";
        cached.Download();
        Assert.Equal("MarksAtlas", sprite.atlas.name);
        Assert.Equal("seven", sprite.spriteName);
        // A theme atlas downloader with another sprite name leaves the sprite as the cached
        // downloader set it, since no Download runs on it here.
        go.AddComponent<UIThemeAtlasDownloader>().sprite_name = "other";
        Assert.Equal("seven", sprite.spriteName);

        UITexture texture = go.AddComponent<UITexture>();
        UITextureDownloader downloader = go.AddComponent<UITextureDownloader>();
        downloader.texture_name = "wheel_crystal";
        downloader.Download();
        Assert.Equal("wheel_crystal", texture.material.mainTexture.name);
        // Destroying the owning object and running a frame drops its texture from the cache.
        Object.Destroy(go);
        Engine.Step(1 / 30f);
        Assert.Null(ResourcesDownloader.GetFromCache("wheel_crystal"));

        got.Clear();
        // Callbacks receive a Texture2D or false; ConvertAll maps textures to their names, and the
        // expected order puts the loaded file second, between the two failures.
        WebTextureDownloader.Download("file://" + Application.dataPath + "/Resources/wheel_gift.png", (sender, e) => got.Add(sender));
        WebTextureDownloader.Download("file:///nowhere/none.png", (sender, e) => got.Add(sender));
        WebTextureDownloader.Download("", (sender, e) => got.Add(sender));
        Engine.Step(1 / 30f);
        Assert.Equal(new object[] { false, "wheel_gift", false }, got.ConvertAll(o => o is Texture2D ? ((Texture2D)o).name : o));
    }
}
