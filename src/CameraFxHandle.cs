using UnityEngine;

/// <summary>
/// The battle camera's effects on its own transform: a short random shake around its place, and a
/// move to a fighter's x.
/// </summary>
public class CameraFxHandle : SingletonMono<CameraFxHandle>
{
    Vector3 basePos;
    float shakeTime;
    float shakePower;

    void Awake()
    {
        basePos = transform.position;
    }

    void Update()
    {
        if (shakeTime <= 0) return;
        shakeTime -= Time.deltaTime;
        transform.position = shakeTime > 0 ? basePos + new Vector3(Random.Range(-shakePower, shakePower), Random.Range(-shakePower, shakePower), 0) : basePos;
    }

    public void ShakeNormal() { Shake(0.4f, 8f); }

    public void ShakeShort() { Shake(0.15f, 4f); }

    public void ShowP1() { MoveTo(SingletonMono<InGameManager>.I.player); }

    public void ShowP2() { MoveTo(SingletonMono<InGameManager>.I.npc); }

    void Shake(float time, float power)
    {
        shakeTime = time;
        shakePower = power;
    }

    void MoveTo(BaseCharacter fighter)
    {
        basePos.x = fighter._trans.position.x;
        transform.position = basePos;
    }
}
