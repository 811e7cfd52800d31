/*
 * Table of battle maps, each tying an id and name to a prefab string.
 */
using System;


[Serializable]
public class ConfigBattleMapRecord
{
	public int id;
	public string name;
	public string prefab;
}

public class ConfigBattleMap : BNDataTable<ConfigBattleMapRecord> { }
