/*
 * Moves a fighter inside the rectangle set by the map's MapInfo bounds and reports which edges it
 * is near. Each Update rebuilds collisionState from the current position, then shows the shadow
 * only while the fighter is grounded. move and moveATK clamp a requested step so the body collider
 * stays within bounds, translate it in world space and derive velocity from it. moveATK also
 * shortens the step with a raycast against EnemyMask, so the fighter stops before reaching an
 * enemy.
 */
using System;
using UnityEngine;

/// <summary>
/// - Script để điều khiến nhân vật di động trên map
/// - Kiểm tra vị trí nhân vật so với bounds map
/// </summary>
public class FighterMoveController2D : MonoBehaviour
{
    #region Map infomation
    private MapInfo mapInfo;
    #endregion

    #region [Char Infomation]
    public Vector2 colliderSize;
    BoxCollider2D bodyCollider;
    Transform shadowTransform;
    Transform cachedTransform;

    [NonSerialized]
    [HideInInspector]
    public Vector2 velocity;
    public bool isGrounded
    {
        get
        {
            return collisionState.below;
        }
    }
    public bool becameGroundedThisFrame
    {
        get
        {
            return collisionState.becameGroundedThisFrame;
        }
    }
    public bool wasGroundedLastFrame
    {
        get
        {
            return collisionState.wasGroundedLastFrame;
        }
    }
    public bool hitWall
    {
        get
        {
            return collisionState.left || collisionState.right;
        }
    }
    public bool hitSky
    {
        get
        {
            return collisionState.above;
        }
    }

    #endregion
    #region MonoBehaviour

    void Awake()
    {
        cachedTransform = transform;
        // Requires an object tagged MAP that has a MapInfo, and a child named BODY with a
        // BoxCollider2D. SHADOW under BODY may be absent, and Update checks for that.
        mapInfo = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();
        bodyCollider = cachedTransform.Find("BODY").GetComponent<BoxCollider2D>();
        shadowTransform = bodyCollider.transform.Find("SHADOW");
    }

    /// <summary>
    /// Distance in world units within which an edge counts as touching, so the flags turn on
    /// slightly before real contact.
    /// </summary>
    private const float COL_RANGE = 2f;

    public LayerMask EnemyMask = 0;

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        // Saved before reset, because reset clears below. This order is what lets
        // becameGroundedThisFrame detect a landing.
        collisionState.wasGroundedLastFrame = collisionState.below;
        collisionState.reset();


        CheckMapCollider();
        // if we are grounded this frame and were not grounded last frame we have just landed on the ground
        if (!collisionState.wasGroundedLastFrame && collisionState.below)
            collisionState.becameGroundedThisFrame = true;

        if (shadowTransform != null)
        {
            shadowTransform.gameObject.SetActive(isGrounded);

            // Keeps the shadow pointing along world right whatever the parent's rotation.
            shadowTransform.right = Vector3.right;
        }
    }

    #endregion


    #region [CHECK MAP COLLIDERS]
    // phải có, để khi nhân vật nằm sát bờ map
    public class CharacterCollisionState2D
    {
        public bool right;
        public bool left;
        public bool above;
        public bool below;
        public bool becameGroundedThisFrame;
        public bool wasGroundedLastFrame;


        public bool hasCollision()
        {
            return below || right || left || above;
        }


        public void reset()
        {
            right = left = above = below = becameGroundedThisFrame = false;
        }
    }

    [NonSerialized]
    [HideInInspector]
    public CharacterCollisionState2D collisionState = new CharacterCollisionState2D();

    public void CheckMapCollider()
    {
        // Uses the inspector value colliderSize, not the BODY collider size used by the clamping
        // methods. Example: ground 0, half height 1 and y 2.5 give 1.5, which is below 2, so below
        // is set.
        Vector2 size = (colliderSize / 2) * 1f;

        // vertical
        if (transform.position.y - size.y - mapInfo.ground < COL_RANGE)
        {
            collisionState.below = true;
        }
        if (mapInfo.sky - (transform.position.y + size.y) < COL_RANGE)
        {
            collisionState.above = true;
        }


        //horizontal
        if ((transform.position.x - size.x) - mapInfo.left < COL_RANGE)
        {
            collisionState.left = true;
        }
        if (mapInfo.right - (transform.position.x + size.x) < COL_RANGE)
        {
            collisionState.right = true;
        }
    }

    /// <summary>
    /// Clamps x so the body edge stops on the bound. Example: right bound 10, x 8, half width 1 and
    /// delta 3 give an edge at 9; 9 + 3 = 12 exceeds 10, so delta becomes 1. A zero delta never
    /// reaches here from move or moveATK.
    /// </summary>
    private void CalHorizontalMovement(ref Vector2 deltaMovement)
    {
        Vector2 size = (bodyCollider.size / 2) * 1f;


        bool isGoingRight = deltaMovement.x > 0; // moving right or left

        //default set scale = 1
        if (isGoingRight)
        {
            float distance = (transform.position.x + size.x);
            if (distance + deltaMovement.x > mapInfo.right)
                deltaMovement.x = mapInfo.right - distance;
        }
        else
        {
            float distance = (transform.position.x - size.x);
            if (distance + deltaMovement.x < mapInfo.left) // check if character is at the map boundaries.
                deltaMovement.x = mapInfo.left - distance;
        }
    }

    /// <summary>
    /// Casts from the fighter's position along the step, for the step length plus half the body
    /// width. If an enemy is hit, the step is scaled so the body stops short of it. Example: step
    /// length 5, half width 1 and a hit 4 away leave 3, so the step is scaled by 0.6.
    /// </summary>
    private void DiagonalMove(ref Vector2 deltaMovement)
    {
        Vector2 curPos = transform.position;
        float Hyp = Mathf.Sqrt(deltaMovement.SqrMagnitude());
        Vector2 size = (bodyCollider.size / 2) * 1f;
        float distancePlus = Hyp + size.x;

        RaycastHit2D hit = Physics2D.Raycast(curPos, deltaMovement, distancePlus, EnemyMask);

        if (hit)
        {
            float curDistance = Vector2.Distance(curPos, hit.point);
            float curDistanceNoBody = curDistance - size.x;

            if (curDistance > 0 + size.x)
            {
                float per = curDistanceNoBody / Hyp;
                deltaMovement.x = deltaMovement.x * per;
                deltaMovement.y = deltaMovement.y * per;
            }
            else
            {
                // When the hit is within half a body width, the fighter does not move at all.
                deltaMovement = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Same clamping as the horizontal case, applied to y against sky and ground.
    /// </summary>
    private void CalVerticalMovement(ref Vector2 deltaMovement)
    {
        Vector2 size = (bodyCollider.size / 2) * 1f;


        bool isGoingSky = deltaMovement.y > 0;

        //default set scale = 1
        if (isGoingSky)
        {
            float distance = (transform.position.y + size.y);
            if (distance + deltaMovement.y > mapInfo.sky) // check if character is at the boundaries.
                deltaMovement.y = mapInfo.sky - distance;
        }
        else
        {
            float distance = (transform.position.y - size.y);
            if (distance + deltaMovement.y < mapInfo.ground) // check if character is at the boundaries.
                deltaMovement.y = mapInfo.ground - distance;//-y
        }
    }
    #endregion
    #region [MOVE CONTROL]

    public Vector2 CalDashPosition(Vector2 opPos)
    {
        Vector2 deltaMore = new Vector2( UnityEngine.Random.Range(-1f,1f),UnityEngine.Random.Range(-1f,1f));
        deltaMore.Normalize();
        deltaMore = deltaMore * 20;
        opPos = opPos + deltaMore;
        return deltaMore;
    }

    public void move(Vector2 deltaMovement)
    {
        if (deltaMovement.x != 0)
            CalHorizontalMovement(ref deltaMovement);

        if (deltaMovement.y != 0)
            CalVerticalMovement(ref deltaMovement);

        cachedTransform.Translate(deltaMovement, Space.World);

        // Guarded so a paused frame (deltaTime 0) keeps the previous velocity instead of dividing
        // by zero.
        if (Time.deltaTime > 0)
            velocity = deltaMovement / Time.deltaTime;

       
    }

    public void moveATK(Vector2 deltaMovement)
    {
        if (deltaMovement.x != 0)
            CalHorizontalMovement(ref deltaMovement);

        if (deltaMovement.y != 0)
            CalVerticalMovement(ref deltaMovement);

        // Runs after the bound clamps, so the enemy check uses the step that has already been
        // clamped.
        if (deltaMovement.x != 0 || deltaMovement.y != 0)
            DiagonalMove(ref deltaMovement);

        cachedTransform.Translate(deltaMovement, Space.World);

        if (Time.deltaTime > 0)
            velocity = deltaMovement / Time.deltaTime;
    }
    #endregion
}
