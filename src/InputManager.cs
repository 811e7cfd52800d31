using UnityEngine;

/// <summary>
/// The player's keys: WASD move, J attack, K block (held; blockPress on the press), L charge,
/// U ki blast (the ultimate while charging), I teleport.
/// </summary>
public class InputManager
{
    public float moveX;
    public float moveY;
    public bool attack;
    public bool blockHold;
    public bool blockPress;
    public bool charge;
    public bool ki;
    public bool teleport;

    public void UpdateInput()
    {
        moveX = (Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0);
        moveY = (Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0);
        attack = Input.GetKey(KeyCode.J);
        blockHold = Input.GetKey(KeyCode.K);
        blockPress = Input.GetKeyDown(KeyCode.K);
        charge = Input.GetKey(KeyCode.L);
        ki = Input.GetKey(KeyCode.U);
        teleport = Input.GetKeyDown(KeyCode.I);
    }
}
