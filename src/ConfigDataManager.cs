/*
 * Loads each config table into a static field at boot. LoadConfigs fills all five fields in turn
 * by deserializing the JSON text asset under Resources whose name is the type's name.
 */
using Newtonsoft.Json;
using UnityEngine;

public static class ConfigDataManager
{
    public static ConfigAI configAI;
    public static ConfigBattleMap configBattleMap;
    public static ConfigDailyMission configDailyMission;
    public static ConfigFighter configFighter;
    public static ConfigGameMode configGameMode;

    public static void LoadConfigs()
    {
        configAI = Load<ConfigAI>();
        configBattleMap = Load<ConfigBattleMap>();
        configDailyMission = Load<ConfigDailyMission>();
        configFighter = Load<ConfigFighter>();
        configGameMode = Load<ConfigGameMode>();
    }

    // Config/<table name>.json holds {"records": [...]}.
    private static T Load<T>()
    {
        // Resources.Load gives null for a missing asset, so reading .text then throws and the
        // tables after it stay unloaded.
        return JsonConvert.DeserializeObject<T>(Resources.Load<TextAsset>("Config/" + typeof(T).Name).text);
    }
}
