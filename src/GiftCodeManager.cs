/*
 * Redeems eight-character gift codes by fetching a JSON reward record from a web server, whose
 * base address comes from the GIFTCODE_URL environment variable or a fixed default. SendGiftCode
 * checks connectivity, code length and the used-code list, then blocks until the request
 * completes. It applies diamonds and fighter unlocks through DataManager when the record's device
 * ID is empty or matches this device's short ID. Redeemed codes go into SaveData, which
 * SaveGameManager stores and restores under "gift_code", so SetData must run before SendGiftCode.
 */
using UnityEngine;
using UnityEngine.Networking;

using System.Collections.Generic;
using System;

using Newtonsoft.Json;
using System.Linq;

public class GiftCodeManager : SingletonMono<GiftCodeManager>, AFramework.ISaveData
{
    [Serializable]
    public class SaveData
    {
        /// <summary>
        /// Codes already redeemed; SendGiftCode checks this list and appends to it.
        /// </summary>
        public List<string> UsedGiftCode = new List<string>();
    }

    [Serializable]
    public class GiftCodeReward
    {
        /// <summary>
        /// An empty value makes the reward valid on any device; otherwise it must equal the
        /// six-character short ID.
        /// </summary>
        public string UDID;
        public int Diamond;
        public List<string> Fighter;
    }

    public enum eReturnCode
    {
        /// <summary>
        /// None means success; the error values are numbered from zero.
        /// </summary>
        None = -1,

        Invalid_GiftCode,
        NoInternetConnection,
        InternalError,
        UsedGiftCode,
        WrongUDID,

        NUM,
    }

    // The host's --giftcode-url option points it at another server.
    static string _code_url = Environment.GetEnvironmentVariable("GIFTCODE_URL") ?? "https://pastebin.com/raw/";

    SaveData _savedata;

    /// <summary>
    /// Takes the first six characters of the device identifier; Substring throws
    /// ArgumentOutOfRangeException if the identifier is shorter.
    /// </summary>
    public string GetShortUDID()
    {
        return SystemInfo.deviceUniqueIdentifier.Substring(0, 6);
    }

    public eReturnCode SendGiftCode(string giftcode)
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return eReturnCode.NoInternetConnection;
        }

        // Only codes of exactly eight characters reach the server; a seven- or nine-character code
        // is rejected locally.
        if(string.IsNullOrEmpty(giftcode) || giftcode.Length != 8)
        {
            return eReturnCode.Invalid_GiftCode;
        }

        if(_savedata.UsedGiftCode.Contains(giftcode))
        {
            return eReturnCode.UsedGiftCode;
        }

        // The code is appended straight to the base address to form the request path.
        UnityWebRequest request = UnityWebRequest.Get(_code_url + giftcode);

        request.Send();

        // Spins on isDone, so the calling thread waits for the response and the method returns a
        // final result synchronously.
        while (!request.isDone)
        {
        }

        if (request.isNetworkError)
        {
            Debug.LogError(request.error);
            return eReturnCode.InternalError;
        }

        // A code the server does not hold comes back as an error page, not JSON.
        if (request.isHttpError)
        {
            return eReturnCode.Invalid_GiftCode;
        }

        var text = request.downloadHandler.text;
        Debug.LogError(text);

        // JsonUtility leaves fields missing from the text at their defaults, so a record with no
        // Diamond adds zero.
        var reward_data = JsonUtility.FromJson<GiftCodeReward>(text);
        if (reward_data == null)
        {
            return eReturnCode.Invalid_GiftCode;
        }

        if (string.IsNullOrEmpty(reward_data.UDID) || reward_data.UDID == GetShortUDID())
        {
            DataManager.I.AddDiamond(reward_data.Diamond);
            if (reward_data.Fighter != null)
            {
                for (int i = 0; i < reward_data.Fighter.Count; i++)
                {
                    DataManager.I.UnlockNewCharacter(CurrencyType.ADS, 0, reward_data.Fighter[i]);
                }
            }
            // The code is recorded before the forced save, so the save includes it and a second
            // attempt returns UsedGiftCode.
            _savedata.UsedGiftCode.Add(giftcode);
            AFramework.SaveGameManager.I.Save(true, true);
        }
        else
        {
            return eReturnCode.WrongUDID;
        }
        return eReturnCode.None;
    }


    #region ISaveData

    public object GetData()
    {
        return _savedata;
    }

    public void RegisterSaveData()
    {
        AFramework.SaveGameManager.I.RegisterMandatoryData("gift_code", this);
    }

    /// <summary>
    /// An empty string gives a fresh SaveData with an empty used-code list.
    /// </summary>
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
    }

    #endregion
}
