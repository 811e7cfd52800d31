using System.Collections;
using UnityEngine;

/// <summary>
/// The match: puts in the map and the two fighters GameManager chose, links them, runs the intro
/// and starts the fight; pause, the end, survival's next opponent, revive and the way back.
/// </summary>
public class InGameManager : SingletonMono<InGameManager>
{
    // One revive per match: RewardView sells it for 5 diamonds or a video after a loss.
    public static int sMaxReborn = 1;

    public GameObject playerPrefab;
    public GameObject npcPrefab;
    [HideInInspector]
    public PlayerControl player;
    [HideInInspector]
    public NpcControl npc;
    [HideInInspector]
    public int RebornCounter;
    private MapInfo mapInfo;

    public bool isMute
    {
        get { return !SingletonMono<DataManager>.I.isSoundOn; }
    }

    IEnumerator Start()
    {
        GameManager gm = SingletonMono<GameManager>.I;
        mapInfo = Instantiate(Resources.Load<GameObject>(ConfigDataManager.configBattleMap.records[gm.map].prefab)).GetComponent<MapInfo>();
        player = CreateFighter<PlayerControl>(playerPrefab, gm.player, 0.25f);
        npc = CreateFighter<NpcControl>(npcPrefab, gm.npc, 0.75f);
        Link();
        SingletonMono<GlobalGUI>.I.loadBattle.HideLoadBattle();
        InGameGUI gui = SingletonMono<InGameGUI>.I;
        yield return gui.StartCoroutine("ShowingReadyImg");
        gui.StartCoroutine("ShowingFightImg");
        player.StartFight();
        npc.StartFight();
    }

    /// <summary>
    /// The fighter stands on the ground at the given fraction of the map's width, with one
    /// CharacterInfo per power level of its ConfigFighter record.
    /// </summary>
    T CreateFighter<T>(GameObject prefab, int id, float at) where T : BaseCharacter
    {
        ConfigFighterRecord record = ConfigDataManager.configFighter.records[id];
        T fighter = Instantiate(prefab).GetComponent<T>();
        float halfHeight = fighter.GetComponent<FighterMoveController2D>().colliderSize.y / 2;
        fighter.transform.position = new Vector3(Mathf.Lerp(mapInfo.left, mapInfo.right, at), mapInfo.ground + halfHeight, 0);
        string[] paths = record.GetLevelData();
        CharacterInfo[] powerData = new CharacterInfo[paths.Length];
        for (int i = 0; i < paths.Length; i++)
        {
            powerData[i] = Resources.Load<CharacterInfo>(paths[i]);
        }
        fighter.InitFighter(powerData);
        fighter.hub.SetAvatar(record.image);
        return fighter;
    }

    void Link()
    {
        player._oppenent = npc;
        npc._oppenent = player;
    }

    // The hub's HP bar holds HP / maxHP, so a full bar is a perfect KO.
    bool IsPerfect()
    {
        return player.hub.IMG_HP.fillAmount >= 1f;
    }

    public void OnPause()
    {
        player.OnPause();
        npc.OnPause();
    }

    public void OnResume()
    {
        player.OnResume();
        npc.OnResume();
    }

    public void BattleEnd(bool isWin)
    {
        GameManager gm = SingletonMono<GameManager>.I;
        gm.isWin = isWin;
        gm.isPrefectWin = isWin && IsPerfect();
        gm.currentHP = player.HP;
    }

    /// <summary>
    /// Survival: the beaten opponent gives way to the next one, on the side away from the player,
    /// and the player keeps its HP. A perfect KO adds the +5 that RewardView gives a perfect win.
    /// </summary>
    public void CreateNewNpcEnemy()
    {
        GameManager gm = SingletonMono<GameManager>.I;
        if (IsPerfect()) gm.totalBonus += 5;
        gm.currentHP = player.HP;
        gm.NextEnemy();
        Destroy(npc.gameObject);
        npc = CreateFighter<NpcControl>(npcPrefab, gm.npc, player._trans.position.x < (mapInfo.left + mapInfo.right) / 2 ? 0.75f : 0.25f);
        Link();
        npc.StartFight();
        SingletonMono<InGameGUI>.I.startShowDeadOne = false;
    }

    /// <summary>
    /// Back to the main scene; GameManager then opens its defaultViewIndex there.
    /// </summary>
    public void ChangeScene()
    {
        ViewManager.BackEmptyWithView(ViewIndex.EmptyView, null, () =>
        {
            SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
        });
    }

    public void Reborn()
    {
        RebornCounter++;
        player.Reborn();
        player.ChangeState(player.idleState);
        npc.ChangeState(npc.idleState);
        SingletonMono<InGameGUI>.I.ShowHubs(true);
        SingletonMono<InGameGUI>.I.startShowDeadOne = false;
    }
}
