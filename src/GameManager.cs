/*
 * Holds the current fight setup as state that lasts across scene loads: the player and opponent
 * fighter indices, map, AI level, mode and difficulty. OnPlay chooses the opponent for the
 * selected mode and opens the prepare-fight view. When the main scene loads, OnLoadedHandler opens
 * defaultViewIndex, and NextEnemy, ResetNewMatch, ResetVernusMatch and ClearToMenu set that index
 * to choose where the player returns. In survival play, listFightedCharacter records beaten
 * opponents so they are not drawn again, and its size drives both the end check and the reward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : SingletonMono<GameManager>
{
    [HideInInspector]
    public int player;

    [HideInInspector]
    public int npc;

    [HideInInspector]
    public int map;

    [HideInInspector]
    public int currentHP;

    [HideInInspector]
    public bool isWin;

    [HideInInspector]
    public bool isPrefectWin;

    [HideInInspector]
    public int totalBonus;

    [HideInInspector]
    public GameMode gameMode;

    [HideInInspector]
    public GameDifficult gameDifficult;

    [HideInInspector]
    public ViewIndex defaultViewIndex;

    [HideInInspector]
    public bool BoostPower;

    public bool BoostHp;
    public bool BoostKi;

    private int _aiLevel;

    /// <summary>
    /// Created in Awake, so Awake must run before any method that draws opponents or computes
    /// rewards.
    /// </summary>
    private List<int> listFightedCharacter;

    

    public void Init(Action _callback)
    {
        defaultViewIndex = ViewIndex.MenuView;
        if (_callback != null)
        {
            _callback();
        }
    }

    void Awake()
    {
        listFightedCharacter = new List<int>();
        SceneManager.sceneLoaded += OnLoadedHandler;
    }

    void OnLoadedHandler(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == SceneIndex.MainScene)
        {
            ViewManager.SwitchView(defaultViewIndex, () =>
            {
                SingletonMono<GlobalGUI>.I.loadMainMenu.HideBackground();
            });
        }
    }

    public void OnPlay()
    {
        // Both survival modes draw a new opponent, which also draws the AI level, while VERSUS
        // keeps the chosen npc and draws only its AI level.
        if (gameMode == GameMode.SURVIVALx2)
        {
            RandomCharacter();
        }
        else if (gameMode == GameMode.VERSUS)
        {
            RandomEnemyLevel();
        }
        else if (gameMode == GameMode.SURVIVAL)
        {
            RandomCharacter();
        }
        else if (gameMode == GameMode.TRANING)
        {

        }
        ViewManager.SwitchView(ViewIndex.PrepareFightView);
    }

    public int GetEnemyAILevel()
    {
        return _aiLevel;
    }

    private void RandomEnemyLevel()
    {
        // Chooses one AI entry at random from those listed for the current difficulty and stores
        // its id.
        var ai = ConfigDataManager.configAI.GetAiLevel((int)gameDifficult);
        var rand = UnityEngine.Random.Range(0, ai.Count);
        _aiLevel = ai[rand].id;
    }

    private void RandomCharacter()
    {
        var count = ConfigDataManager.configFighter.records.Count;
        List<int> listCharacter = new List<int>();
        for (int i = 0; i < count; i++)
        {
            // Candidates exclude coming-soon fighters, the player's own fighter and opponents
            // already beaten, e.g. with six records, player 0, beaten {2} and record 5 coming
            // soon, the draw is among {1, 3, 4}.
            if (ConfigDataManager.configFighter.records[i].price_type == CurrencyType.COMMING_SOON) continue;
            if (i == player) continue;
            if (listFightedCharacter.Contains(i)) continue;
            listCharacter.Add(i);
        }
        // The integer Range excludes its upper bound, so rand already falls within the list, and
        // the next two checks only keep it within bounds.
        var rand = UnityEngine.Random.Range(0, listCharacter.Count);
        if (rand >= listCharacter.Count)
        {
            rand = listCharacter.Count - 1;
        }
        if (rand < 0) rand = 0;
        npc = listCharacter[rand];
        RandomEnemyLevel();
    }

    public void RandomMap()
    {
        // The upper bound is excluded, so every map index is a valid record.
        map = UnityEngine.Random.Range(0, ConfigDataManager.configBattleMap.records.Count);
    }

    public void PlayerWin()
    {
        
    }

    public void PlayerLose()
    {
        
    }

    public void NextEnemy()
    {
        // The beaten opponent is recorded before the next draw so it cannot appear again.
        listFightedCharacter.Add(npc);
        RandomCharacter();
        RandomMap();
        defaultViewIndex = ViewIndex.PrepareFightView;
    }

    public void ResetNewMatch()
    {
        currentHP = 0;
        listFightedCharacter.Clear();
        RandomCharacter();
        RandomMap();
        defaultViewIndex = ViewIndex.PrepareFightView;
    }

    public void ResetVernusMatch()
    {
        currentHP = 0;
        listFightedCharacter.Clear();
        defaultViewIndex = ViewIndex.PrepareFightView;
    }

    public void ClearToMenu()
    {
        currentHP = 0;
        totalBonus = 0;
        listFightedCharacter.Clear();
        defaultViewIndex = ViewIndex.SelectModeView;
    }

    public bool CheckEndSurvivalMode()
    {
        // Survival ends after exactly four recorded opponents.
        if (listFightedCharacter.Count == 4)
        {
            return true;
        }
        return false;
    }

    public int GetZenieReward()
    {
        var m = (int)gameMode;
        var d = (int)gameDifficult;
        // The record id combines difficulty and mode, e.g. difficulty 1 and mode 2 give id 6.
        var id = d * 4 + m;
        var modeConfig = ConfigDataManager.configGameMode.GetRecord(id);
        // Every mode other than SURVIVAL, including SURVIVALx2, pays the flat configured reward.
        if (gameMode != GameMode.SURVIVAL)
        {
            return modeConfig.reward;
        }

        int amount = 0;
        var countFighted = listFightedCharacter.Count;
        if (countFighted > 2)
        {
            // With n opponents recorded, the reward is (2n - 2) times the base amount, so 3 pays
            // 4x and 4 pays 6x.
            amount = (2 * countFighted - 2) * modeConfig.reward;
        }
        else if (countFighted == 2)
        {
            amount = modeConfig.reward * 2;
        }
        else if (countFighted == 1)
        {
            // Integer division rounds down, so a base of 25 pays 12, and zero opponents pay
            // nothing.
            amount = modeConfig.reward /2  ;
        }
        return amount;
    }
    
}
