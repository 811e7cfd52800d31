using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace AFramework
{
    // Each registered object's data is kept as JSON under its key in PlayerPrefs; there is no cloud.
    public class SaveGameManager : Singleton<SaveGameManager>
    {
        private Dictionary<string, ISaveData> datas = new Dictionary<string, ISaveData>();

        public void RegisterMandatoryData(string key, ISaveData data)
        {
            datas[key] = data;
        }

        public void Save(bool saveToCloud, bool toast)
        {
            foreach (var pair in datas)
                PlayerPrefs.SetString(pair.Key, JsonConvert.SerializeObject(pair.Value.GetData()));
            PlayerPrefs.Save();
        }

        public void Load(bool loadFromCloud, bool toast)
        {
            foreach (var pair in datas)
                pair.Value.SetData(PlayerPrefs.GetString(pair.Key, string.Empty));
        }
    }
}
