/*
 * Plays Spine animations for a character and drives its attack collider from animation events.
 * Awake caches the character, skeleton and ATK_COLLIDER child before Start subscribes to the
 * state's callbacks. A Hit event picks a hit-data index and enables the collider; any animation
 * start or completion disables it again.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using AFramework;

public class SpineAnimator : MonoBehaviour
{
	private SkeletonAnimation m_skeletonAnimation;
	private GameObject atkCol;
	private BaseCharacter character;
	void Start()
	{
		m_skeletonAnimation.state.Event += HandleAnimationStateEvent;
		m_skeletonAnimation.state.Start += HandleAnimationStart;
		m_skeletonAnimation.state.Complete += HandleAnimationEnd;
	}

	void Awake()
	{
		character = GetComponent<BaseCharacter>();
		m_skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
		atkCol = transform.FindDeepChild("ATK_COLLIDER").gameObject;
	}

	private void HandleAnimationStateEvent(TrackEntry entry, Spine.Event e)
	{
		if (e.Data.Name == "Hit")
		{
			// The mapping is not by number: Atk_Combo_7 gives ATK_COMBO_2, and Atk_Combo_1, 4 and
			// 5 all give DASH_ATK.
			switch (entry.animation.name)
			{
				case ("Atk_Combo_0"):
					character.SetHitDataIndex(HitDataIndexName.ATK_COMBO_1);
					break;
				case ("Atk_Combo_7"):
					character.SetHitDataIndex(HitDataIndexName.ATK_COMBO_2);
					break;
				case ("Atk_Combo_2"):
					character.SetHitDataIndex(HitDataIndexName.ATK_COMBO_3);
					break;
				case ("Atk_Combo_3"):
					character.SetHitDataIndex(HitDataIndexName.ATK_COMBO_4);
					break;
				case ("Atk_Strong_1"):
					character.SetHitDataIndex(HitDataIndexName.SUPER_ATK_1);
					break;
				case ("Atk_Strong_Dash"):
					character.SetHitDataIndex(HitDataIndexName.SUPER_ATK_PUSH);
					break;
				case ("Atk_Combo_1"):
				case ("Atk_Combo_4"):
				case ("Atk_Combo_5"):
					character.SetHitDataIndex(HitDataIndexName.DASH_ATK);
					break;
				case ("Counter_prepare"):
					character.SetHitDataIndex(HitDataIndexName.COUNTER_ATK);
					break;
				default:
					// An unmapped animation is only logged; the collider below is still enabled,
					// without a new hit-data index.
					Debug.LogError(entry.animation.name);
					break;
			}
			atkCol.SetActive(true);
		}
	}

	private void HandleAnimationStart(TrackEntry entry)
	{
		atkCol.SetActive(false);
	}

	private void HandleAnimationEnd(TrackEntry entry)
	{
		atkCol.SetActive(false);
	}

	public void Play(string _name)
	{
		// Asking for the animation already playing does nothing, so it is not restarted.
		if (m_skeletonAnimation.AnimationName == _name)
			return;
		// Always track 0; only idle_3_1 loops, every other animation plays once.
		m_skeletonAnimation.state.SetAnimation(0, _name, _name == "idle_3_1");
	}

	public void ChangeSkin(string _name)
	{
		m_skeletonAnimation.skeleton.SetSkin(_name);
		// Resets the slots so the new skin's attachments show at once.
		m_skeletonAnimation.skeleton.SetSlotsToSetupPose();
	}
}
