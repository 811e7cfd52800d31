/*
 * Keeps the gift save record registered with the save manager under "noel_gift", loads it from
 * JSON in SetData, returns it in GetData, and treats the gift as claimed when the configured
 * fighter is unlocked.
 */
using AFramework;
using GarneVik.Utils;
using UnityEngine;

public class NoelGiftSaveHandler : AFramework.ISaveData
{
    NoelGiftManager.SaveData saveData;

    /// <summary>
    /// Both claim checks look up this id, so changing it changes which character counts as the
    /// gift.
    /// </summary>
    public static string sNoelGiftFighter = "Boss24";

    public void RegisterSaveData()
    {
        Singleton<SaveGameManager>.I.RegisterMandatoryData("noel_gift", this);
    }

    public object GetData ( )
    {
        return saveData;
    }

    public void Init ( )
    {
        // Init performs a cloud save with a toast rather than loading anything.
        Singleton<SaveGameManager>.I.Save ( saveToCloud: true, toast: true );
    }


    /// <summary>
    /// Gives the same result as HasUnlockedFighter.
    /// </summary>
    public bool IsClaimedGift ( )
    {
        return SingletonMono<DataManager>.I.IsUnlockCharacter ( sNoelGiftFighter );
    }

    public double GetRemainTime()
    {
        System.DateTime.TryParse(saveData.ClaimedDay, out System.DateTime claimDay);

        return 0.0f;

    }


    public void SaveGame ( )
    {
        Singleton<SaveGameManager>.I.Save ( saveToCloud: true, toast: true );
    }

    public void SetData ( string data )
    {
        // Null or empty input creates a default record, so a first run starts with fresh gift
        // data.
        if(string.IsNullOrEmpty(data))
            saveData = new NoelGiftManager.SaveData();
        else
            saveData= data.DecodeJson<NoelGiftManager.SaveData>();
    }
    public bool HasUnlockedFighter ( )
    {
        return SingletonMono<DataManager>.I.IsUnlockCharacter ( sNoelGiftFighter );
    }
    public double ComputeRemainingClaimTime ( )
    {
        System.DateTime.TryParse ( saveData.ClaimedDay , out System.DateTime claimDay );
        return 0.0;
    }
}
