/*
 * Shows the player's and the NPC's fighter skins, looked up by GameManager indices in the fighter
 * config, then on walk-in plays prepare music and slides both portraits inward. After a fixed wait
 * it hands control to the battle loader, which switches to the empty view once battle is entered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public partial class PrepareFightView : View
{
  public SkeletonGraphic p1Image;
  public SkeletonGraphic p2Image;

  public override void Setup(ViewParams viewParams)
  {
    base.Setup(viewParams);
    var configFighter1 = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.player];
    p1Image.Skeleton.SetSkin(configFighter1.skin_name);
    // Resetting slots after SetSkin makes the new skin's attachments show right away.
    p1Image.Skeleton.SetSlotsToSetupPose();
    var configFighter2 = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc];
    p2Image.Skeleton.SetSkin(configFighter2.skin_name);
    p2Image.Skeleton.SetSlotsToSetupPose();
  }

  public override void WalkedIn()
  {
    base.WalkedIn();
    SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.PREPARE);
    StartCoroutine(WaitToFight());
  }

  public override bool PreWalkIn()
  {
    SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
    return base.PreWalkIn();
  }

  public override void WalkedOut()
  {
    SingletonMono<AudioManager>.I.StopMusic();
  }

  // -------- ANIMATION -------- //
  IEnumerator WaitToFight()
  {
    // The portraits tween in opposite directions, the second 0.5 s later, so battle loading begins
    // about 3.5 s after the coroutine starts.
    p1Image.GetComponent<RectTransform>().DOAnchorPosX(250.0f, 1.0f).SetEase(Ease.OutSine);
    yield return new WaitForSeconds(0.5f);
    p2Image.GetComponent<RectTransform>().DOAnchorPosX(-250.0f, 1.0f).SetEase(Ease.OutSine);
    yield return new WaitForSeconds(3.0f);
    enterBattle();
  }

  void enterBattle()
  {
    SingletonMono<GlobalGUI>.I.loadBattle.EnterBattle(() =>
    {
      ViewManager.SwitchView(ViewIndex.EmptyView);
    });
  }
}
