// The engine's part of the game: the main scene and the main bundle (bundles.u3d) that Unity's build
// would supply, with the screens and windows as prefabs and the sounds as blank clips by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// The parent of every prefab. It is made inactive before anything is put under it, and the
    /// builders below all hang their nodes beneath it through Node.
    /// </summary>
    static GameObject bundle;

    /// <summary>Builds the main scene; the start component then loads the bundle and the lobby.</summary>
    public static void Build()
    {
        // This must come first, because Lobby, Slots and Window parent their nodes under bundle.
        bundle = new GameObject("bundle");
        bundle.SetActiveRecursively(false);
        // The bundle's contents are the lobby, the slots screen, one window per EGameWindow value
        // in declaration order, and then the clips.
        List<UnityEngine.Object> contents = new List<UnityEngine.Object> { Lobby(), Slots() };
        foreach (EGameWindow window in Enum.GetValues(typeof(EGameWindow))) contents.Add(Window(window));
        // Each entry is a name and a number split at the colon. "wheel_click:0.2" gives a clip
        // named wheel_click with 0.2 passed to AudioClip, and the number is parsed with invariant
        // culture.
        string[] clips = { "intro:40", "slot_theme:40", "freespins:40", "cash:1", "wheel_click:0.2", "wheel_fortune_spin:3", "reels_spin:2", "reel_stop:0.3", "win:1.5" };
        foreach (string clip in clips) contents.Add(new AudioClip(clip.Split(':')[0], float.Parse(clip.Split(':')[1], System.Globalization.CultureInfo.InvariantCulture)));
        AssetBundle.Supply("bundles.u3d", contents);

        GameObject root = new GameObject("UI Root");
        ScreenManager screens = root.AddComponent<ScreenManager>();
        screens.root = root.AddComponent<UIRoot>();
        // anchor is the transform of the Anchor node, a child of UI Root.
        screens.anchor = Node("Anchor", root).transform;

        GameObject game = new GameObject("Game");
        game.AddComponent<ResourcesManager>();
        // Both curves take time from 0 to 1. baraban_spin starts slowly: at 0.2 it has reached
        // only 0.1, so UIBaraban still has 90% of its roll left. mark_won rises to 1.3 at 0.25 and
        // falls back to 1 at 0.5, giving a pulse.
        game.AddComponent<SlotTweenManager>().tweeners = new SlotTweenerType[] {
            new SlotTweenerType { type = ETweenType.baraban_spin, curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.2f, 0.1f), new Keyframe(1, 1)) },
            new SlotTweenerType { type = ETweenType.mark_won, curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.25f, 1.3f), new Keyframe(0.5f, 1)) } };
        game.AddComponent<GoogleAdsHandler>();
        game.AddComponent<BannerController>();
        game.AddComponent<MATTracker>();
        game.AddComponent<GameStart>();
    }

    /// <summary>
    /// The lobby screen gets the full HUD, a play button and six more buttons. Each button sends
    /// on_button_&lt;name&gt; back to the lobby node itself.
    /// </summary>
    static GameObject Lobby()
    {
        GameObject lobby = Node("lobby", bundle);
        lobby.AddComponent<ScreenLobby>();
        Hud(lobby, true);
        Button(lobby, "btn_play", lobby, "on_button_play", "PLAY");
        string[] buttons = { "buy", "gems", "shop", "settings", "help", "wheel" };
        // For example, "wheel" gives the node btn_wheel, the message on_button_wheel and the
        // caption WHEEL.
        foreach (string button in buttons) Button(lobby, "btn_" + button, lobby, "on_button_" + button, button.ToUpper());
        return lobby;
    }

    /// <summary>
    /// Every screen gets level, money and gem labels. Only the lobby also gets the experience
    /// label, the progress bar and the three mark-state sprites; the slots screen returns early.
    /// </summary>
    static void Hud(GameObject screen, bool lobby)
    {
        LobbyHudHandler hud = screen.AddComponent<LobbyHudHandler>();
        hud.labelLevel = Label(screen, "level");
        hud.labelMoneyCount = Label(screen, "money");
        hud.labelGemsCount = Label(screen, "gems");
        if (!lobby) return;
        hud.labelExpirience = Label(screen, "experience");
        hud.expProgress = Node("experience_bar", screen).AddComponent<UISlider>();
        hud.spriteScatterState = Sprite(screen, "scatter_state");
        hud.spriteWildState = Sprite(screen, "wild_state");
        hud.spriteBonusState = Sprite(screen, "bonus_state");
    }

    /// <summary>
    /// Builds the slots screen. Its slot child carries the controller and the lines manager. The
    /// bet, lines and win labels hang under the screen, not under the slot.
    /// </summary>
    static GameObject Slots()
    {
        GameObject slots = Node("slots", bundle);
        slots.AddComponent<ScreenSlots>();
        Hud(slots, false);
        GameObject slot = Node("slot", slots);
        UISlotController controller = slot.AddComponent<UISlotController>();
        controller.m_lines_manager = slot.AddComponent<UILinesManager>();
        GameObject atlases = Node("atlases", slot);
        // Only MarksAtlas gets a downloader, with atlas_name set. The other four atlases are bare
        // UIAtlas components.
        UIAtlasDownloader marks = Node("MarksAtlas", atlases).AddComponent<UIAtlasDownloader>();
        marks.atlas_name = "MarksAtlas";
        controller.marksAtlas = marks.gameObject.AddComponent<UIAtlas>();
        controller.InterfaceAtlas = Node("InterfaceAtlas", atlases).AddComponent<UIAtlas>();
        controller.bonusAtlas = Node("AnimBonusAtlas", atlases).AddComponent<UIAtlas>();
        controller.scatAtlas = Node("AnimScatterAtlas", atlases).AddComponent<UIAtlas>();
        controller.wildAtlas = Node("AnimWildAtlas", atlases).AddComponent<UIAtlas>();
        controller.labelBet = Label(slots, "bet");
        controller.labelLines = Label(slots, "lines");
        controller.labelWin = Label(slots, "win");
        // Spin and bet target the slot node, where UISlotController has on_button_spin and
        // on_button_bet. The lobby button targets the screen node.
        Button(slots, "btn_spin", slot, "on_button_spin", "SPIN");
        Button(slots, "btn_bet", slot, "on_button_bet", "BET");
        Button(slots, "btn_lobby", slots, "on_button_lobby", "LOBBY");
        // With no target, function or caption, Button adds no label. UIAutoSpinButton reacts to
        // the click itself. The label made next becomes labelAuto, which SetAutoSpinMode switches
        // between AUTO and STOP.
        GameObject auto = Button(slots, "btn_auto", null, null, null);
        auto.AddComponent<UIAutoSpinButton>();
        controller.labelAuto = Label(auto, "label", "AUTO");

        GameObject boost = Node("btn_boost", slots);
        SlotBoostButton boostButton = boost.AddComponent<SlotBoostButton>();
        boostButton.m_collider = boost.AddComponent<BoxCollider>();
        boostButton.spriteBg = Sprite(boost, "bg");
        boostButton.spriteIco = Sprite(boost, "icon");
        boostButton.labelBoost = Label(boost, "label", "BOOST");
        // The boost panel is parented under bundle, not under the slots screen.
        boostButton.boostPanel = Node("boost_panel", bundle);
        // Each boost button carries its gem count in int_parametr and has no target. For example,
        // 10 gives boost_10 with the caption "10 gems: x2 experience for 10 spins".
        foreach (int gems in new int[] { 5, 10, 20 })
            Button(boostButton.boostPanel, "boost_" + gems, null, "on_boost", gems + " gems: x2 experience for " + gems + " spins")
                .GetComponent<UIButtonMessage>().int_parametr = gems;
        return slots;
    }

    /// <summary>
    /// Every window gets a WindowBase and a close button aimed at itself. The switch adds each
    /// window's own parts. A window not named in the switch, such as wnd_promo beyond its text,
    /// stays with just these.
    /// </summary>
    static GameObject Window(EGameWindow window)
    {
        GameObject wnd = Node(window.ToString(), bundle);
        WindowBase windowBase = wnd.AddComponent<WindowBase>();
        Button(wnd, "btn_close", wnd, "on_button_close", "CLOSE");
        switch (window)
        {
            // The coin and gem stores share one builder and differ only in their component types
            // and the sprite name of the row.
            case EGameWindow.wnd_add_found: Store<BuyWindowManager, BuyWindowLine>(wnd, "coin"); break;
            case EGameWindow.wnd_add_gems: Store<BuyGemsWindowManager, BuyGemsWindowLine>(wnd, "gem"); break;
            case EGameWindow.wnd_shop:
                ExtraMarkCountWndController shop = wnd.AddComponent<ExtraMarkCountWndController>();
                shop.labelScatterCount = Label(wnd, "extra_scatters");
                shop.labelWildCount = Label(wnd, "extra_wilds");
                shop.labelBonusCount = Label(wnd, "extra_bonuses");
                break;
            case EGameWindow.wnd_settings:
                SettingsController settings = wnd.AddComponent<SettingsController>();
                settings.checkboxMusic = Checkbox(wnd, "music", "OnCheckMusic");
                settings.checkboxSound = Checkbox(wnd, "sound", "OnCheckSound");
                break;
            case EGameWindow.wnd_help: Label(wnd, "text", "Line up three or more equal marks from the left on a played line. Wilds stand in for any mark."); break;
            case EGameWindow.wnd_extra_marks_present:
                Label(wnd, "text", "A present: 100 extra wilds and 100 extra bonuses!");
                Button(wnd, "btn_ok", wnd, "on_button_ok", "OK");
                break;
            case EGameWindow.wnd_promo: Label(wnd, "text", "Promo"); break;
            case EGameWindow.wnd_win_wheel_fortune:
                Label(wnd, "text");
                // The texture node carries both the UITexture and its downloader.
                Node("texture", wnd).AddComponent<UITexture>().gameObject.AddComponent<UITextureDownloader>();
                Sprite(wnd, "anim");
                Button(wnd, "btn_ok", wnd, "on_button_ok", "OK");
                break;
            case EGameWindow.wnd_wheel_fortune: Wheel(wnd, windowBase); break;
        }
        return wnd;
    }

    /// <summary>
    /// Builds a store window for any manager and row types. It works by field name through Set, so
    /// the names used here must exist on those types: a missing one makes GetField return null and
    /// the SetValue call throws.
    /// </summary>
    static void Store<TManager, TLine>(GameObject wnd, string currency) where TManager : MonoBehaviour where TLine : MonoBehaviour
    {
        TManager manager = wnd.AddComponent<TManager>();
        GameObject grid = Node("grid", wnd);
        Set(manager, "gridCosts", grid.AddComponent<UIGrid>());
        GameObject line = Node("blank_line", grid);
        TLine row = line.AddComponent<TLine>();
        // Each label name serves twice: "Coins" fills the field labelCoins and names the node
        // coins.
        foreach (string label in new[] { "Coins", "Percent", "Total", "Cost" }) Set(row, "label" + label, Label(line, label.ToLower()));
        Set(row, "spriteCoin", Sprite(line, currency));
        Set(row, "spriteBg", Node("bg", line).AddComponent<UISlicedSprite>());
        Set(row, "buttonBuy", Button(line, "btn_buy", line, "on_button_buy", "BUY").AddComponent<UIButton>());
        // blankLine is the template row, the only child made under the grid.
        Set(manager, "blankLine", line.transform);
        GameObject bonus = Node("wheel_bonus", wnd);
        // The wheel bonus block starts hidden and at zero scale.
        bonus.SetActiveRecursively(false);
        bonus.transform.localScale = Vector3.zero;
        Set(manager, "wheelBonus", bonus.transform);
        Set(manager, "labelBonusType", Label(bonus, "type", "Wheel of fortune bonus"));
        Set(manager, "labelBonusPercent", Label(bonus, "percent"));
    }

    /// <summary>
    /// The wheel window. The GUI handler and the wheel handler reference each other, and the arrow
    /// gets the same wheel handler.
    /// </summary>
    static void Wheel(GameObject wnd, WindowBase windowBase)
    {
        GUIWheelOfFortuneHandler handler = wnd.AddComponent<GUIWheelOfFortuneHandler>();
        handler.window = windowBase;
        GameObject wheel = Node("wheel", wnd);
        handler.wheel = wheel.transform;
        wheel.AddComponent<BoxCollider>();
        handler.wheelHandler = wheel.AddComponent<FortuneWheelHandler>();
        handler.wheelHandler.GUIFortuneHandler = handler;
        WheelWinManager prizes = wheel.AddComponent<WheelWinManager>();
        prizes.sectors = new UILabel[6];
        // There are six sectors, one per WheelWin value in order, each turned a further -60
        // degrees. i = 3 gives the node sector_crystals at -180.
        for (int i = 0; i < 6; i++)
        {
            prizes.sectors[i] = Label(wheel, "sector_" + (WheelWin)i);
            prizes.sectors[i].transform.localEulerAngles = new Vector3(0, 0, -60 * i);
        }
        // m_WinMngr is filled by reflection and may be private.
        Set(handler, "m_WinMngr", prizes);
        Node("arrow", wnd).AddComponent<FortuneArrowHandler>().fortuneWheelHandler = handler.wheelHandler;
        handler.buttonPush = Button(wnd, "btn_push", wnd, "OnGoClick", "PUSH");
    }

    static GameObject Node(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static UILabel Label(GameObject parent, string name, string text = "")
    {
        // Each helper below makes its own child node through Node, so every label, sprite or
        // button is a separate object under its parent.
        UILabel label = Node(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static UISprite Sprite(GameObject parent, string name)
    {
        UISprite sprite = Node(name, parent).AddComponent<UISprite>();
        // The sprite name equals the node name, so Sprite(line, "coin") shows the sprite "coin".
        sprite.spriteName = name;
        return sprite;
    }

    /// <summary>
    /// Each button gets a collider and a UIButtonMessage that sends function to target. A null
    /// caption skips the label child.
    /// </summary>
    static GameObject Button(GameObject parent, string name, GameObject target, string function, string caption)
    {
        GameObject button = Node(name, parent);
        button.AddComponent<BoxCollider>();
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        if (caption != null) Label(button, "label", caption);
        return button;
    }

    static UICheckbox Checkbox(GameObject wnd, string name, string function)
    {
        // A checkbox is a label whose text is its own name, plus a checkbox component and a
        // collider. Its events go to the window under the given function name.
        UICheckbox checkbox = Label(wnd, name, name).gameObject.AddComponent<UICheckbox>();
        checkbox.gameObject.AddComponent<BoxCollider>();
        checkbox.eventReceiver = wnd;
        checkbox.functionName = function;
        return checkbox;
    }

    /// <summary>Wires a field, private ones included, as the editor's inspector would.</summary>
    static void Set(object component, string field, object value)
    {
        // GetType().GetField searches the runtime type. Private fields declared only on a base
        // class are not found this way.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    }
}
