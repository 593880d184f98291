/*
 * Static balance formulas keyed by player level: line and bet limits, the bet step cycle, level-up
 * experience and rewards, plus fixed timers and a threshold table. max_lines, max_bet and min_bet
 * feed every derived formula, so changing one of them shifts experience, bonuses and bet steps
 * together.
 */
using System;
using UnityEngine;

public class GameData
{
	public const int BONUS_HOURS = 3;
	public const int WHEEL_HOURS = 24;
	/// <summary>
	/// 2160 minutes is 36 hours.
	/// </summary>
	public const int FIRST_PAY_TIMER_MINUTES = 2160;

	/// <summary>
	/// Multipliers of min_bet; next_bet wraps from the last step (index 6) back to index 1.
	/// </summary>
	private static int[] m_bet_steps = new int[] 
	{
		0, 1, 2, 4, 8, 16, 20
	};

    private static int[] m_max_lines = new int[] 
    {
        0, 9, 12, 15, 18
    };

    /// <summary>
    /// Non-decreasing; the last three entries repeat 2000000000, just under int.MaxValue
    /// (2147483647).
    /// </summary>
    public static int[] ach_levels = new int[]
    {
        6000,
        10000,
        16000,
        25000,
        47000,
        64000,
        88000,
        100000,
        150000,
        200000,
        250000,
        300000,
        500000,
        700000,
        900000,
        1000000,
        1250000,
        1500000,
        1750000,
        2000000,
        2250000,
        2500000,
        2750000,
        3000000,
        3250000,
        3500000,
        3750000,
        4000000,
        4250000,
        4500000,
        4750000,
        5000000,
        5250000,
        5500000,
        5750000,
        6000000,
        6250000,
        6500000,
        6750000,
        7000000,
        7250000,
        7500000,
        7750000,
        8000000,
        8250000,
        8500000,
        8750000,
        9000000,
        9250000,
        9500000,
        9750000,
        10000000,
        11250000,
        11500000,
        11750000,
        12000000,
        12250000,
        12500000,
        12750000,
        13000000,
        2000000000,
        2000000000,
        2000000000 
    };

    /// <summary>
    /// Levels 0 to 4 read the table (0, 9, 12, 15, 18), level 5 and above get 20, and a negative
    /// level throws IndexOutOfRangeException.
    /// </summary>
    public static int max_lines(int level)
    {
        int max = 20;
        if (level < 5) max = m_max_lines[level];
        return max;
    }

    public static float max_bet(int level)
    {
        return level * 5.0f;
    }

    public static float levelup_bonus(int level)
    {
        return max_lines(level) * max_bet(level);
    }

    public static float min_bet(int level)
    {
        return level / 4.0f;
    }
	
	public static float revard_for_levelup(int level)
	{
		return level * 250.0f;
	}

	public static float experience_for_levelup(int level)
	{
		// Works out to 50 × level² × max_lines, so level 2 needs 10 × 2 × 10 × 12 = 2400.
		return 10f * level * max_bet(level) * max_lines(level);
	}
	
	/// <summary>
	/// Sums the level-up cost of every lower level: level 3 gives 450 + 2400 = 2850, and level 1 or
	/// below gives 0.
	/// </summary>
	public static float experience_on_level(int level)
	{
		float total = 0.0f;
		for (int i = 1; i < level; ++i)
		{
			total += 10f * i * max_bet(i) * max_lines(i);
		}
		return total;
	}

    public static int num_of_bets_for_levelup(int level)
    {
        // max_bet and max_lines cancel, leaving 10 × level, e.g. 30 at level 3.
        return Mathf.RoundToInt(experience_for_levelup(level) / (max_bet(level) * max_lines(level)));
    }

    public static float bet_by_num_and_levelup(int num, int level)
    {
		if (num > 6) num = 6;
        return min_bet(level) * m_bet_steps[num];
    }

    /// <summary>
    /// At level 4 (min 1, max 20), a bet of 4 is step 3 and returns 8. A bet of 20 is the last step
    /// and wraps to 1. A bet of 3 is off the table and jumps to 20.
    /// </summary>
    public static float next_bet(float bet, int level)
    {
        int cur_step_mul = Mathf.RoundToInt(bet / min_bet(level));
        int cur_step_pos = Array.IndexOf(m_bet_steps, cur_step_mul);

        // A bet at or above max_bet is also reset to step 0, so it wraps to min_bet even when it
        // matches no step.
        if (cur_step_pos == 6 || bet >= max_bet(level)) cur_step_pos = 0;
        if (cur_step_pos == -1) return max_bet(level);
        else return min_bet(level) * m_bet_steps[cur_step_pos + 1];
    }

    public static int museum_bonus()
    {
        int bonus = 500;

        int level = World.player.get_level();
        // Checked in rising order so the highest tier reached wins: levels below 5 get 500, 5–9
        // get 1000, 10–14 get 2000, 15–19 get 3000, and 20 and up get 5000.
        if (level >= 5) bonus = 1000;
        if (level >= 10) bonus = 2000;
        if (level >= 15) bonus = 3000;
        if (level >= 20) bonus = 5000;

        return bonus;
    }
}
