/*
 * Start makes a SlotModel, feeds it the stored extra-mark counts and subscribes it to later
 * changes, then loads the atlases. The reels exist only after the OnAtlasesInited callback. A spin
 * sets isPlaying and counts the reels it starts; each UIBaraban reports back through
 * OnBarabanStopped, and the last report settles the spin. Auto mode lives in the static
 * UIAutoSpinButton.AutoMode. After each settled spin, Update waits autoSpinPause before starting
 * the next. OnDestroy clears both static flags.
 */
using UnityEngine;

/// <summary>
/// The slots screen. A spin pays bet x lines and rolls the reels of SlotModel; when they stand, the
/// won lines are drawn and paid, experience is added (double under boost), the active extra marks
/// are used up one each and the spin is counted for the ads.
/// </summary>
public class UISlotController : MonoBehaviour
{
    public static UISlotController instance;
    /// <summary>
    /// This flag is static, so the bet button and auto spin read it, and OnDestroy resets it.
    /// </summary>
    public static bool isPlaying = false;

    public UIBaraban[] barabans;
    public UIAtlas InterfaceAtlas;
    public UIAtlas marksAtlas;
    public UIAtlas bonusAtlas;
    public UIAtlas scatAtlas;
    public UIAtlas wildAtlas;
    public UILinesManager m_lines_manager;

    public UILabel labelBet;
    public UILabel labelLines;
    public UILabel labelWin;
    public UILabel labelAuto;

    public float spinTime = 1.5f;
    public float autoSpinPause = 1.5f;

    private SlotModel model;
    private float bet;
    private float last_win;
    private int barabans_running;
    /// <summary>
    /// -1 means no auto spin is pending; otherwise it holds a Time.time moment.
    /// </summary>
    private float next_auto_spin = -1;

    /// <summary>
    /// Read from the level on each use, so a level-up changes the cost of the next spin.
    /// </summary>
    private int lines
    {
        get { return GameData.max_lines(World.player.get_level()); }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        model = new SlotModel();
        model.checkExtra(EExtraMarkType.scatter, World.player.get_extra_scatter_count());
        model.checkExtra(EExtraMarkType.wild, World.player.get_extra_wild_count());
        model.checkExtra(EExtraMarkType.bonus, World.player.get_extra_bonus_count());
        Player.onExtraMarksCountChanged += model.checkExtra;

        // The bet starts at the minimum for the player's level.
        bet = GameData.min_bet(World.player.get_level());
        model.InitAtlases(OnAtlasesInited);
    }

    private void OnAtlasesInited()
    {
        model.GenerateBarabans(this);
        UpdateLabels();
    }

    private void UpdateLabels()
    {
        // "0.##" shows at most two decimals: 2.5 gives "2.5" and 3 gives "3".
        labelBet.text = string.Format("{0:0.##}", bet);
        labelLines.text = lines.ToString();
        labelWin.text = string.Format("{0:0.##}", last_win);
    }

    private void on_button_bet()
    {
        if (isPlaying)
        {
            return;
        }
        // Ignored during a spin, so the bet cannot change between paying and paying out
        // experience.
        bet = GameData.next_bet(bet, World.player.get_level());
        UpdateLabels();
    }

    /// <summary>
    /// While the reels roll, the spin button stops them early.
    /// </summary>
    private void on_button_spin()
    {
        if (isPlaying)
        {
            // A second press stops the running reels early instead of starting a new spin.
            model.Stop(barabans);
        }
        else
        {
            Spin();
        }
    }

    private void Spin()
    {
        // The cost is bet times lines: a bet of 2 with 10 lines costs 20.
        float cost = bet * lines;
        if (World.player.get_monets() < cost)
        {
            // Auto mode is switched off first, so Update does not keep retrying without money.
            SetAutoSpinMode(false);
            WindowManager.show_window(EGameWindow.wnd_add_found);
            return;
        }

        World.player.update_monets(-cost);
        isPlaying = true;
        // The counter is set before model.Spin, because the reels report back by calling
        // OnBarabanStopped.
        barabans_running = barabans.Length;
        SoundManager.PlayLongFX("reels_spin");
        model.Spin(bet, lines, barabans, spinTime);
    }

    internal void OnBarabanStopped()
    {
        // Each reel lowers the counter. With five reels, the first four calls return here and only
        // the fifth settles the spin.
        if (--barabans_running > 0)
        {
            return;
        }
        SoundManager.StopLongFX();

        SpinResult result = model.GetSpinResult();
        last_win = result.CalculateWonResult();
        foreach (SpinResult.WonLineInfo won_line in result.GetWonLines())
        {
            model.lines_info[won_line.line_id].ShowLine(this, won_line);
        }
        if (last_win > 0)
        {
            World.player.update_monets(last_win);
            SoundManager.PlayFX("win");
        }
        UpdateLabels();

        int boost = World.player.get_boost_counter();
        // Experience equals the spin's cost, doubled under boost: a bet of 2 on 10 lines gives 20,
        // or 40 with boost.
        World.player.update_experience(bet * lines * (boost > 0 ? 2 : 1));
        if (boost > 0)
        {
            World.player.set_boost_counter(boost - 1);
        }

        // Each extra mark type with any count left loses one per spin. This raises
        // onExtraMarksCountChanged, which reaches model.checkExtra.
        if (World.player.get_extra_scatter_count() > 0) World.player.update_extra_scatter_count(-1);
        if (World.player.get_extra_wild_count() > 0) World.player.update_extra_wild_count(-1);
        if (World.player.get_extra_bonus_count() > 0) World.player.update_extra_bonus_count(-1);

        SpinCounter.AddSpin();
        // isPlaying is cleared only after all the bookkeeping, so the spin button cannot start a
        // new spin during it.
        isPlaying = false;
        if (UIAutoSpinButton.AutoMode)
        {
            next_auto_spin = Time.time + autoSpinPause;
        }
    }

    private void Update()
    {
        if (next_auto_spin >= 0 && Time.time >= next_auto_spin)
        {
            next_auto_spin = -1;
            // This is checked again because auto mode may have been turned off, or a spin started,
            // during the pause.
            if (UIAutoSpinButton.AutoMode && !isPlaying)
            {
                Spin();
            }
        }
    }

    public void SetAutoSpinMode(bool auto_mode)
    {
        UIAutoSpinButton.AutoMode = auto_mode;
        labelAuto.text = auto_mode ? "STOP" : "AUTO";
        // Turning auto on starts a spin at once if idle. Turning it off only changes the flag and
        // the label, and a running spin still finishes.
        if (auto_mode && !isPlaying)
        {
            Spin();
        }
    }

    private void OnDestroy()
    {
        if (model != null)
        {
            Player.onExtraMarksCountChanged -= model.checkExtra;
        }
        // Resetting the shared statics lets the next slots screen start idle and out of auto mode.
        UIAutoSpinButton.AutoMode = false;
        isPlaying = false;
    }
}
