/*
 * Slides the object along moveDirection at speed units per second, every frame.
 */
using UnityEngine;

public class AutoMoveFX : MonoBehaviour {

    public Vector3 moveDirection;
    public float speed;
    Transform mTrans;


	void Update () {
        // moveDirection is not normalized, so its length also scales the speed.
        Vector3 velocity = moveDirection * speed * Time.deltaTime;
        mTrans.position += velocity;
	}

    void Start()
    {
        mTrans = transform;
    }

}
