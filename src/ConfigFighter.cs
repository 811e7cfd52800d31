/*
 * Table of fighters with skin, image, AI level and unlock price.
 */
using System;

[Serializable]
public class ConfigFighterRecord
{
	public string name;
	public string skin_name;
	public string image;
	public string level_data;
	public int ai_level;
	public int unlock_price;
	public CurrencyType price_type;

	/// <summary>
	/// A level_data without commas gives a one-element array, and a null level_data throws.
	/// </summary>
	public string[] GetLevelData()
	{
		return level_data.Split(',');
	}
}

public class ConfigFighter : BNDataTable<ConfigFighterRecord> { }
