/*
 * Boot resets the engine, registers three scenes with their build functions and loads scene 0.
 * BuildBoot then creates the managers, audio, global GUI and UI2D, along with two pools whose
 * prefabs come from this file, Shop and Match. GameStart is made last and receives every boot
 * object. Pool makes an object that carries both the manager T and a SpawnPool of the same name,
 * converting each prefab through Engine.MakePrefab. ConfigRows sizes the list panels from the JSON
 * config tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes as Unity would load them (0 boot, 1 main, 2 battle), built in code, and the prefabs
/// of every view and dialog that ViewManager and DialogManager spawn by name.
/// </summary>
public static class Scenes
{
    /// <summary>A fresh world with the scenes registered and the boot scene loaded.</summary>
    public static void Boot()
    {
        Engine.Reset();
        SceneManager.AddScene(0, "Boot", BuildBoot);
        // The main scene holds only a background object.
        SceneManager.AddScene(SceneIndex.MainScene, "Main", () => new GameObject("MenuBackground"));
        SceneManager.AddScene(SceneIndex.Battle, "Battle", Battle.Build);
        SceneManager.LoadScene(0);
    }

    static void BuildBoot()
    {
        var boot = new List<GameObject>();
        // Each manager is a bare object named after its type.
        foreach (var type in new[] { typeof(GameManager), typeof(DataManager), typeof(AdsManager), typeof(ShopManager), typeof(TrackingManager), typeof(GiftCodeManager) })
            boot.Add(new GameObject(type.Name, type));

        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // Enum.GetNames lists names by value, so with values 0..n-1 each array slot i holds the
        // entry for index i, which PlaySound and PlayMusic rely on.
        audio.sounds = Array.ConvertAll(Enum.GetNames(typeof(MenuSoundIndex)), n => new MenuSound { soundIndex = Enum.Parse<MenuSoundIndex>(n), clip = new AudioClip { name = n } });
        audio.musics = Array.ConvertAll(Enum.GetNames(typeof(MusicIndex)), n => new Music { musicIndex = Enum.Parse<MusicIndex>(n), clip = new AudioClip { name = n } });
        boot.Add(audio.gameObject);

        var gui = Prefabs.Make<GlobalGUI>("GlobalGUI");
        // These loading overlays and the cheat mask start hidden.
        foreach (var overlay in new Component[] { gui.loadBattle, gui.loadMainMenu, gui.loadUIView, gui.cheatMask.transform })
            overlay.gameObject.SetActive(false);
        boot.Add(gui.gameObject);

        var ui2d = Prefabs.Make<UI2DManager>("UI2DManager");
        // UIList gets one placeholder for each UI2D name.
        Prefabs.Fill(ui2d, "UIList", Enum.GetNames(typeof(UI2DManager.UI2D)).Length);
        boot.Add(ui2d.gameObject);

        // The pool keeps this concatenation order: local views first, then Shop, then Match.
        boot.Add(Pool<ViewManager>("ViewManager", Views().Concat(Shop.Views()).Concat(Match.Views())));
        boot.Add(Pool<DialogManager>("DialogManager", Dialogs().Concat(Shop.Dialogs()).Concat(Match.Dialogs())));

        var start = new GameObject("GameStart").AddComponent<GameStart>();
        // This is assigned after every boot object exists.
        start.bootObjects = boot.ToArray();
    }

    static GameObject Pool<T>(string name, IEnumerable<Component> prefabs) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(T));
        var pool = go.AddComponent<SpawnPool>();
        pool.poolName = name;
        foreach (var prefab in prefabs) pool.prefabs.Add(Engine.MakePrefab(prefab).transform);
        return go;
    }

    static IEnumerable<Component> Views()
    {
        yield return Prefabs.Make<EmptyView>("EmptyView");
        var menu = Prefabs.Make<MenuView>("MenuView");
        // There is one daily task row for each ConfigDailyMission record.
        Prefabs.Fill(menu.OBJ_DAILY_TASK_PANEL, "dailyTaskList", ConfigRows("ConfigDailyMission"));
        Prefabs.Wire(menu.NOEL_GIFT.gameObject, menu, "OnNoelGift");
        Prefabs.Wire(menu.BTN_STARTER_PACK.gameObject, menu, "OnStarterPack");
        var packs = new[] { menu.BTN_PACK_1, menu.BTN_PACK_2, menu.BTN_PACK_3, menu.BTN_PACK_4, menu.BTN_PACK_50, menu.BTN_PACK_ALL };
        // The six pack buttons pass "0" to "5" in this order, so BTN_PACK_ALL passes "5".
        for (int i = 0; i < packs.Length; i++) Prefabs.Wire(packs[i].gameObject, menu, "OnFighterPack", i.ToString());
        Prefabs.Wire(menu.OBJ_DAILY_TASK_PANEL.BTN_DAILY_TASK_X2.gameObject, menu.OBJ_DAILY_TASK_PANEL, "DoubleReward");
        Prefabs.Wire(menu.OBJ_DAILY_TASK_PANEL.BTN_DAILY_TASK_REFRESH.gameObject, menu.OBJ_DAILY_TASK_PANEL, "RefreshTask");
        yield return menu;
        yield return Prefabs.Make<SettingView>("SettingView");
        yield return Prefabs.Make<CreditView>("CreditView");
        // TutorialView reuses the CreditView script.
        yield return Prefabs.Make<CreditView>("TutorialView");
    }

    static IEnumerable<Component> Dialogs()
    {
        yield return Prefabs.Make<MessageDialog>("MessageDialog");
        yield return Prefabs.Make<ExitGameDialog>("ExitGameDialog");
        yield return Prefabs.Make<DailyLoginDialog>("DailyLoginDialog");
        yield return Prefabs.Make<GiftCodeDialog>("GiftCodeDialog");
        var noel = Prefabs.Make<NoelGiftDialog>("NoelGiftDialog");
        Prefabs.Wire(noel.ClaimButton.gameObject, noel, "OnClaim");
        Prefabs.Wire(noel.OKButton.gameObject, noel, "OnOK");
        yield return noel;
    }

    /// <summary>The number of records of a config table, for the rows a panel shows one per record.</summary>
    public static int ConfigRows(string table) => ((Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(Resources.Load<TextAsset>("Config/" + table).text)["records"]).Count;
}
