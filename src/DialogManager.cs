/*
 * Keeps a stack of dialogs spawned from the PoolManager pool named DialogManager, shown and hidden
 * by DialogIndex through static wrappers on the singleton. Start waits until the end of the first
 * frame before Init builds the index-to-prefab table and the empty stack. ShowDialog spawns,
 * parents and sets up a dialog, then pushes it and makes it current. HideDialogAndRun accepts only
 * the current dialog: it despawns it, frees its listed textures and brings the next dialog down
 * the stack back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class DialogManager : SingletonMono<DialogManager>
{
    /// <summary>
    /// Maps each DialogIndex to the prefab name spawned from the pool; an index with no entry, such
    /// as None, makes the lookup throw.
    /// </summary>
    private Dictionary<DialogIndex, string> dialogConfigs;

    /// <summary>
    /// Open dialogs in show order; after a hide, the last entry becomes current.
    /// </summary>
    private List<BaseDialog> activeDialogs;

    /// <summary>
    /// Top of the stack, or null when no dialog is open; Hide() and HideDialogAndRun act only on
    /// this dialog.
    /// </summary>
    private BaseDialog currentDialog;

    private SpawnPool dialogManagerSpawnpool;

    public static BaseDialog CurrentDialog()
    {
        return SingletonMono<DialogManager>.I.currentDialog;
    }

    /// <summary>
    /// Until this coroutine resumes, dialogConfigs and the pool are null and Show throws.
    /// </summary>
    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        this.Init();
    }

    private void Init()
    {
        this.dialogManagerSpawnpool = PoolManager.Pools["DialogManager"];
        this.dialogConfigs = new Dictionary<DialogIndex, string>();
        this.dialogConfigs[DialogIndex.MessageDialog] = "MessageDialog";
        this.dialogConfigs[DialogIndex.ExitGameDialog] = "ExitGameDialog";
        this.dialogConfigs[DialogIndex.DailyLoginDialog] = "DailyLoginDialog";
        this.dialogConfigs[DialogIndex.BuyZeniDialog] = "BuyZeniDialog";
        this.dialogConfigs[DialogIndex.MessageWithOptionDialog] = "MessageWithOptionDialog";
        this.dialogConfigs[DialogIndex.BuyDiamondDialog] = "BuyDiamondDialog";
        this.dialogConfigs[DialogIndex.BuyStarterPackDialog] = "BuyStarterPackDialog";
        this.dialogConfigs[DialogIndex.BuyComboPack1Dialog] = "BuyComboPack1Dialog";
        this.dialogConfigs[DialogIndex.BuyComboPack2Dialog] = "BuyComboPack2Dialog";
        this.dialogConfigs[DialogIndex.YesNoDialog] = "YesNoDialog";
        this.dialogConfigs[DialogIndex.BoosterDialog] = "BoosterDialog";
        this.dialogConfigs[DialogIndex.AchievementDialog] = "AchievementDialog";
        this.dialogConfigs[DialogIndex.BuyFighterPack1Dialog] = "BuyFighterPack1Dialog";
        this.dialogConfigs[DialogIndex.BuyFighterPack2Dialog] = "BuyFighterPack2Dialog";
        this.dialogConfigs[DialogIndex.BuyFighterPack3Dialog] = "BuyFighterPack3Dialog";
        this.dialogConfigs[DialogIndex.BuyFighterPack4Dialog] = "BuyFighterPack4Dialog";
        this.dialogConfigs[DialogIndex.BuyFighterPack50Dialog] = "BuyFighterPack50Dialog";
        this.dialogConfigs[DialogIndex.BuyFighterPackAllDialog] = "BuyFighterPackAllDialog";
        this.dialogConfigs[DialogIndex.RatingDialog] = "RatingDialog";
        this.dialogConfigs[DialogIndex.GiftCodeDialog] = "GiftCodeDialog";
        this.dialogConfigs[DialogIndex.NoelPackDialog] = "NoelPackDialog";
        this.dialogConfigs[DialogIndex.NoelGiftDialog] = "NoelGiftDialog";
        this.activeDialogs = new List<BaseDialog>();
        this.currentDialog = null;
    }

    public static void Show(DialogIndex dialogID)
    {
        DialogManager.Show(dialogID, null);
    }

    public static void Show(DialogIndex dialogID, DialogParams @params)
    {
        SingletonMono<DialogManager>.I.ShowDialog(dialogID, @params);
    }

    private void ShowDialog(DialogIndex dialogID, DialogParams dialogParams)
    {
        // Spawning by name may hand back a despawned instance, so each dialog's Setup has to reset
        // any state it keeps.
        BaseDialog component = this.dialogManagerSpawnpool.Spawn(this.dialogConfigs[dialogID]).GetComponent<BaseDialog>();
        // A spawned prefab without a BaseDialog is logged and never enters the stack.
        if (!component)
        {
            Debug.LogError("View prefab not found " + dialogID);
            return;
        }
        // Reparenting under the manager and resetting scale and position clears any transform a
        // pooled instance kept.
        component.transform_.SetParent(base.gameObject.transform);
        component.transform_.localScale = Vector3.one;
        component.transform_.localPosition = Vector3.zero;
        component.dialogID = dialogID;
        // Setup runs before the dialog is pushed, so a Show or Hide made inside Setup still sees
        // the previous dialog as current.
        component.Setup(dialogParams);
        this.activeDialogs.Add(component);
        this.currentDialog = component;
        // Started by name; the coroutine calls WalkIn on currentDialog, which is now the new
        // dialog.
        base.StartCoroutine("ExecuteWalkIn");
    }

    public static void Hide()
    {
        DialogManager.HideAndRun(SingletonMono<DialogManager>.I.currentDialog, null);
    }

    public static void Hide(BaseDialog dialog)
    {
        DialogManager.HideAndRun(dialog, null);
    }

    public static void HideAndRun(BaseDialog dialog, Action callback)
    {
        SingletonMono<DialogManager>.I.HideDialogAndRun(dialog, callback);
    }

    private void HideDialogAndRun(BaseDialog dialog, Action callback)
    {
        if (dialog == null)
        {
            return;
        }
        // Hiding anything but the top dialog is refused with an error log, so dialogs must close
        // in reverse show order.
        if (dialog != this.currentDialog)
        {
            Debug.LogError("[DialogManager] Hide wrong dialog!!!");
            Debug.LogError("Current dialog: " + ((this.currentDialog == null) ? DialogIndex.None : this.currentDialog.dialogID));
            Debug.LogError("Hide dialog: " + dialog.dialogID);
            return;
        }
        // StartCoroutine runs the body up to its first yield at once, so WalkOut is called while
        // the dialog is still current, before the despawn.
        base.StartCoroutine(this.ExecuteWalkOut());
        this.activeDialogs.Remove(dialog);
        if (this.dialogManagerSpawnpool.IsSpawned(dialog.gameObject.transform))
        {
            this.dialogManagerSpawnpool.Despawn(dialog.gameObject.transform);
        }
        Resources.UnloadUnusedAssets();
        // currentDialog still refers to the hidden dialog here, so its texturesUnloadWhenDestroy
        // list is unloaded before the top is reassigned.
        if (this.currentDialog != null)
        {
            for (int i = 0; i < this.currentDialog.texturesUnloadWhenDestroy.Count; i++)
            {
                if (this.currentDialog.texturesUnloadWhenDestroy[i] != null)
                {
                    Resources.UnloadAsset(this.currentDialog.texturesUnloadWhenDestroy[i]);
                }
            }
            Resources.UnloadUnusedAssets();
        }
        // The dialog below, if any, becomes current and walks in again; e.g. closing a message
        // shown over BoosterDialog brings BoosterDialog back.
        if (this.activeDialogs.Count > 0)
        {
            this.currentDialog = this.activeDialogs[this.activeDialogs.Count - 1];
            base.StartCoroutine("ExecuteWalkIn");
        }
        else
        {
            this.currentDialog = null;
        }
        // The callback runs last, after the stack is updated, so any dialog it shows is pushed on
        // top of the new current one.
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Both helpers yield nothing and finish within the StartCoroutine call that starts them.
    /// </summary>
    private IEnumerator ExecuteWalkIn()
    {
        if (this.currentDialog != null)
        {
            this.currentDialog.WalkIn();
        }
        yield break;
    }

    private IEnumerator ExecuteWalkOut()
    {
        if (this.currentDialog != null)
        {
            this.currentDialog.WalkOut();
        }
        yield break;
    }
}
