/*
 * Builds the battle scene in code. It registers map, effect and skill prefabs under Maps/,
 * Effects/ and Skills/, makes two mirrored fighter prefabs for InGameManager, and then adds the
 * GUI, the camera and the effect pool. Fighter points each fighter's attack collider, mover and
 * controller masks at the other fighter's layer, so each side can only touch the opposing hitbox.
 * Each FighterEffectSpam field of type FighterEffectItem gets its own Effects/<fighter>_<field>
 * prefab. Child and Sprite are the helpers that every part is built from.
 */
using System;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle scene (build index 2): the match, its GUI and the fighters' prefabs; the maps, skills
/// and effects that the data names by Resources path. Hitboxes lie on the fighter's layer (8 the
/// player, 9 the opponent), skills on layer 10; each fighter's masks name the other's layer.
/// </summary>
public static class Battle
{
    const int PlayerLayer = 8, NpcLayer = 9, SkillLayer = 10;
    static readonly Vector2 BodySize = new Vector2(40, 80);

    public static void Build()
    {
        // Both maps get the same bounds: ground -150, sky 250, and x from -400 to 400.
        foreach (var name in new[] { "Plains", "Canyon" })
        {
            var map = new GameObject(name).AddComponent<MapInfo>();
            map.tag = "MAP";
            map.ground = -150; map.sky = 250; map.left = -400; map.right = 400;
            Resources.AddPrefab("Maps/" + name, map.gameObject);
        }
        // These flashes get an AutoDestroyFX with a lifetime of 0.5 seconds.
        foreach (var name in new[] { "Hit", "KiFlash", "CounterFlash" }) Effect(name, 0.5f);
        // A lifetime of 0 adds no AutoDestroyFX, so these stay until some other code removes them.
        foreach (var name in new[] { "UltimatePrepare", "UltimateAura" }) Effect(name, 0);
        Skill<KiBlast>("KiBlast", Tag.KI_BLAST);
        // CounterKi uses the same tag as KiBlast.
        Skill<CounterKi>("CounterKi", Tag.KI_BLAST);
        Skill<Kameha>("Kameha", Tag.KI_BEAM, beam =>
        {
            beam.moveSpeed = 800;
            beam.height = 40;
            // The collider takes its height from beam.height, so the height must be set before
            // this line for the two to agree.
            beam.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(32, beam.height);
            beam.startPoint = Sprite("startPoint", beam.transform);
            beam.midPoint = Sprite("midPoint", beam.transform);
            beam.endPoint = Sprite("endPoint", beam.transform);
        });

        var manager = new GameObject("InGameManager").AddComponent<InGameManager>();
        // Player sits on layer 8 and aims at 9; the NPC call swaps the two.
        manager.playerPrefab = Fighter<PlayerControl>("Player", PlayerLayer, NpcLayer);
        manager.npcPrefab = Fighter<NpcControl>("Npc", NpcLayer, PlayerLayer);
        // Only the NPC prefab gets AIControl.
        manager.npcPrefab.AddComponent<AIControl>();

        var gui = Prefabs.Make<InGameGUI>("InGameGUI");
        // Each label comes from the banner's object name, for example readyImg becomes READY.
        foreach (var banner in new Component[] { gui.readyImg, gui.fightImg, gui.koImg, gui.winImg, gui.loseImg })
            Prefabs.Make<Text>("label", banner.transform).text = banner.name.Replace("Img", "").ToUpper();
        foreach (var hub in new[] { gui.p1Hub, gui.p2Hub }) hub.gameObject.AddComponent<HpLabel>().label = Prefabs.Make<Text>("HP", hub.transform);
        new GameObject("Camera").AddComponent<CameraFxHandle>();
        new GameObject("InGameEffect").AddComponent<SpawnPool>().poolName = "InGameEffect";
    }

    /// <summary>
    /// Gives the fighter a BODY with a sprite, a shadow and an attack collider, a HITBOX on its own
    /// layer, ghost and skeleton children, and then the scripts on the root.
    /// </summary>
    static GameObject Fighter<T>(string name, int layer, int opLayer) where T : BaseCharacter
    {
        var go = new GameObject(name);
        var body = Child("BODY", go.transform);
        // The body collider, the hitbox and the mover's colliderSize all use BodySize, which is 40
        // by 80.
        body.gameObject.AddComponent<BoxCollider2D>().size = BodySize;
        var sprite = Sprite("SPRITE", body);
        Child("SHADOW", body);
        var atk = Child("ATK_COLLIDER", body);
        // The attack box sits 35 units ahead of the body centre and starts inactive, so it only
        // hits while something enables it.
        atk.localPosition = new Vector3(35, 0);
        atk.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(50, 60);
        // The mask holds only the opponent's bit: for the player, 1 << 9 = 512.
        atk.gameObject.AddComponent<CheckAtkCollider>().opMask = 1 << opLayer;
        atk.gameObject.SetActive(false);
        var hitbox = Child("HITBOX", go.transform);
        // Only the hitbox takes the fighter's layer; the other children keep the default layer.
        hitbox.gameObject.layer = layer;
        hitbox.gameObject.AddComponent<BoxCollider2D>().size = BodySize;
        hitbox.gameObject.AddComponent<HitboxArea>();
        var ghost = Child("GHOST", go.transform).gameObject.AddComponent<GhostEffect>();
        // This registers Effects/Player_Ghost or Effects/Npc_Ghost with no auto-destroy.
        ghost.ghostPrefabs = Effect(name + "_Ghost", 0);
        ghost.spriteRenderer = sprite.GetComponent<SpriteRenderer>();
        Child("SKELETON", go.transform).gameObject.AddComponent<SkeletonAnimation>();

        go.AddComponent<AudioHandle>();
        var fx = go.AddComponent<FighterEffectSpam>();
        // FighterEffectSpam and GhostEffect share the same ghost transform.
        fx.ghostPrefab = ghost.ghostPrefabs;
        // The auras and the ground ki are despawned by FighterEffectSpam; the other effects go by themselves.
        foreach (var f in typeof(FighterEffectSpam).GetFields())
            if (f.FieldType == typeof(FighterEffectItem))
                f.SetValue(fx, new FighterEffectItem { prefab = Effect(name + "_" + f.Name, f.Name.Contains("ura") || f.Name.Contains("KiGround") ? 0 : 0.5f) });
        go.AddComponent<SpineAnimator>();
        var move = go.AddComponent<FighterMoveController2D>();
        move.colliderSize = BodySize;
        move.EnemyMask = 1 << opLayer;
        go.AddComponent<T>().opMask = 1 << opLayer;
        return Engine.MakePrefab(go);
    }

    /// <summary>
    /// The optional parts callback runs before registration, so the registered prefab already
    /// carries the children it adds.
    /// </summary>
    static void Skill<T>(string name, string tag, Action<T> parts = null) where T : BaseSkill
    {
        var skill = new GameObject(name).AddComponent<T>();
        skill.tag = tag;
        skill.gameObject.layer = SkillLayer;
        parts?.Invoke(skill);
        Resources.AddPrefab("Skills/" + name, skill.gameObject);
    }

    /// <summary>An effect prefab (a sprite; gone after lifeTime seconds unless 0), registered as Effects/name.</summary>
    static Transform Effect(string name, float lifeTime)
    {
        var fx = Sprite(name, null);
        // A lifetime of zero or less means the effect never destroys itself.
        if (lifeTime > 0) fx.gameObject.AddComponent<AutoDestroyFX>().lifeTime = lifeTime;
        Resources.AddPrefab("Effects/" + name, fx.gameObject);
        return fx;
    }

    static Transform Sprite(string name, Transform parent)
    {
        var t = Child(name, parent);
        // The placeholder sprite is blank and named after its object.
        t.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return t;
    }

    static Transform Child(string name, Transform parent)
    {
        var t = new GameObject(name).transform;
        // Passing false keeps the child's local values; a null parent leaves the object at the
        // root.
        t.SetParent(parent, false);
        return t;
    }

    /// <summary>Host-side: prints a hub's HP bar (an Image fill) as text, since the host draws nothing.</summary>
    class HpLabel : MonoBehaviour
    {
        public Text label;

        /// <summary>
        /// A fill of 0.756 becomes 75.6 and prints as "HP 76%".
        /// </summary>
        void Update() => label.text = "HP " + Math.Round(GetComponent<Hub>().IMG_HP.fillAmount * 100) + "%";
    }
}
