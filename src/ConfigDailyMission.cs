/*
 * Table of daily missions, each with a target and a reward in some currency type.
 */
using System;

[Serializable]
public class ConfigDailyMissionRecord
{
	public int id;
	public string desciption;
	public int target;//目標
	public int reward;//獎勵
	public CurrencyType reward_type;//獎勵種類
}

public class ConfigDailyMission : BNDataTable<ConfigDailyMissionRecord> { }
