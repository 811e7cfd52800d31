/*
 * Stores a claim date as a string, reports the seconds left until it, and reports whether the gift
 * fighter "Boss15" is unlocked. SetData restores the date and sets it to one day after the current
 * UTC time when it is empty. The data is saved under "noel_gift".
 */
using UnityEngine;
using UnityEngine.Networking;

using System;

using Newtonsoft.Json;

public class NoelGiftManager : Singleton<NoelGiftManager>, AFramework.ISaveData
{
    [Serializable]
    public class SaveData
    {
        public string ClaimedDay;
    }

    public static string sNoelGiftFighter = "Boss15";

    SaveData _savedata;

    public void SetData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            _savedata = new SaveData();
        }
        else
        {
            _savedata = JsonUtility.FromJson<SaveData>(data);
        }

        if(string.IsNullOrEmpty(_savedata.ClaimedDay))
        {
            // Written in the current culture's DateTime format, which GetRemainTime later parses
            // back.
            _savedata.ClaimedDay = DateTime.UtcNow.AddDays(1).ToString();
            Debug.LogError(_savedata.ClaimedDay);
        }
    }

    public void RegisterSaveData()
    {
        AFramework.SaveGameManager.I.RegisterMandatoryData("noel_gift", this);
    }

    public object GetData()
    {
        return _savedata;
    }

    public bool IsClaimedGift()
    {
        return DataManager.I.IsUnlockCharacter(sNoelGiftFighter);
    }

    public void Init()
    {
        AFramework.SaveGameManager.I.Save(true, true);
    }

    public double GetRemainTime()
    {
        DateTime claimedDay;
        // An unparseable value is replaced by one day from now, so the result is then about 86400
        // seconds.
        if(DateTime.TryParse(_savedata.ClaimedDay, out claimedDay))
        {

        }
        else
        {
            claimedDay = DateTime.UtcNow.AddDays(1); // 24 h
            _savedata.ClaimedDay = DateTime.UtcNow.AddDays(1).ToString();
        }

        // The result turns negative once the stored time has passed.
        return (claimedDay - DateTime.UtcNow).TotalSeconds;
    }
}
