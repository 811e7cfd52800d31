/*
 * Table of game modes holding reward, time limit, trainer image, rule text and a difficulty.
 */
using System;

[Serializable]
public class ConfigGameModeRecord
{
    public int id;
    public string name;
    public int reward;
    public int limit_time;
    public string trainer_img;
    public string rule;
    public int difficult;

    /// <summary>
    /// A plain enum cast: an int with no matching GameDifficult member still converts without
    /// error.
    /// </summary>
    public GameDifficult GetGameDifficult()
    {
        return (GameDifficult)difficult;
    }
}

public class ConfigGameMode : BNDataTable<ConfigGameModeRecord> { }
