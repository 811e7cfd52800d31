/*
 * One row of AI tuning values per id, and a table that picks out the rows for a given difficulty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigAIRecord
{
    public int id;
    public int diffcult;
    public float melee_range;
    public float defend_move_range;
    public float strong_atk_range;
    public int defend_rate;
    public int counter_atk_rate;
    public int counter_strong_atk_rate;
    public int counter_counter_rate;
    public int counter_block_rate;
    public int block_counter_rate;
    public int melee_rate;//無攻擊準備中 離開近戰範圍 靠近的機率
    public int atk_combo_rate;
    public int atk_strong_rate;
    public int counter_tate;
    public int stop_atk_rate;
    public int dash_counter_rate;
    public int dash_atk_combo_rate;
    public int dash_atk_strong_rate;
    public int dash_atk_counter_rate;
    public int normal_skill_rate;
    public int super_skill_rate;
    public int charge_rate;
    public int transorm_rate;
    public float action_delay;
}

public class ConfigAI : BNDataTable<ConfigAIRecord>
{
    /// <summary>
    /// Matches on the diffcult field and keeps the table's order; FindAll gives an empty list, not
    /// null, when no row matches, and several rows can share one difficulty.
    /// </summary>
    public List<ConfigAIRecord> GetAiLevel(int difficult)
    {
        return records.FindAll(s => s.diffcult == difficult);
    }
}
