/*
 * Drives one player's idol in the arena: it reads that player's stick and fire buttons, walks or
 * dashes the rigidbody, and keeps a list of the fans the idol has won. Update turns input into a
 * move direction. FixedUpdate picks speed and animation, moves the body, and copies the follower
 * count into StaticPref for the result scene. OnCollisionEnter reacts to fans, to the other idol
 * and to the ground. A dash sets isGrab, which locks the direction and lets collisions recruit
 * fans or shove the rival. Being hit by a charging fan or a dashing rival costs followers and
 * knocks the idol into the air.
 */
using System.Collections.Generic;
using UnityEngine;

public class IdolController : MonoBehaviour
{
    /// <summary>
    /// Unit-length or zero direction in this object's local space, set in Update and used when
    /// FixedUpdate moves the body.
    /// </summary>
    private Vector3 moveDir;
    /// <summary>
    /// Last stick direction, with x for world x and y for world z; it steers the dash.
    /// </summary>
    private Vector2 faceDir;
    private Rigidbody rigidBody;

    /// <summary>
    /// Fans now following this idol: a dash into a fan adds it, loseFans removes fans, and
    /// FixedUpdate publishes the count to StaticPref.
    /// </summary>
    [HideInInspector]
    public List<Transform> fanFollowers;

    private Animator animator;

    /// <summary>
    /// Values written to the animator's "state" integer by changeAnimationState.
    /// </summary>
    private const int STATE_IDLE = 0;
    private const int STATE_WALK = 1;
    private const int STATE_HIT = 2;
    private const int STATE_CHARGE = 3;
    private const int STATE_CHARGE2 = 4;    // --- This is Not In use ---

    private SpriteRenderer spriteRender;

    private GameObject globalObject;

    public float walkspeed = 6f;
    /// <summary>
    /// Dash speed: set to 35 when a dash starts and lowered by one each grounded physics step.
    /// </summary>
    private float slidespeed = 0.0f;
    /// <summary>
    /// Speed used for the move; only grounded steps assign it, so it keeps its last value while
    /// airborne.
    /// </summary>
    private float speed = 0f;

    /// <summary>
    /// True while dashing; the other idol reads it in its own collision handler.
    /// </summary>
    [HideInInspector]
    public bool isGrab = false;
    private string horizontalControl = "";
    private string verticalControl = "";
    private string fire1Control = "";
    private string fire2Control = "";

    /// <summary>
    /// 1 picks player 1's inputs and choice in Start, any other value picks player 2's; the
    /// follower count is published only for 1 or 2.
    /// </summary>
    public float currentControl = 1.0f;
    /// <summary>
    /// Horizontal knockback speed; a hit adds 4 upward, and two dashing idols bounce apart at twice
    /// this.
    /// </summary>
    private float pushBack = 8.0f;

    private int _currentAnimationState = STATE_IDLE;

    /// <summary>
    /// Starts false, so no input is handled until the first Ground collision; every knockback sets
    /// it false again.
    /// </summary>
    private bool isGrounded = false;

    // Use this for initialization
    private void Start()
    {
        globalObject = GameObject.Find("GlobalObject");

        // These must be set before selectedIdol runs below, because it writes to the animator and
        // the sprite renderer.
        spriteRender = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        rigidBody = GetComponent<Rigidbody>();
        // Default facing of +x, so a dash before any stick input still has a direction.
        faceDir.x = 1;
        
        if (currentControl == 1)
        {
            selectedIdol(StaticPref.player1Choice);
            horizontalControl = "P1_horizontal";
            verticalControl = "P1_vertical";
            fire1Control = "P1_fire1";
            fire2Control = "P1_fire2";
        }
        else
        {
            selectedIdol(StaticPref.player2Choice);
            horizontalControl = "P2_horizontal";
            verticalControl = "P2_vertical";
            fire1Control = "P2_fire1";
            fire2Control = "P2_fire2";
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (!isGrab)
        {
            // Normalized so diagonals are no faster; with no input the vector is zero and the body
            // stays put.
            moveDir = new Vector3(Input.GetAxisRaw(horizontalControl), 0, Input.GetAxisRaw(verticalControl)).normalized;
        }
        else
        {
            // During a dash the stick is ignored and the direction stays on the last stick
            // direction.
            moveDir = new Vector3(faceDir.x, 0, faceDir.y).normalized;
        }
    }

    /// <summary>
    /// Loads the animator controller and sprite from Resources for choices 0 to 3; any other value
    /// leaves the components as the scene set them.
    /// </summary>
    private void selectedIdol(int choice)  // this function will call after selection and set in start function
    {
        if (choice == 0) // Idol 1
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Idol1Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-1");
        }
        if (choice == 1) // Idol 2
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Idol2Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-2");
        }
        if (choice == 2) // Idol 3
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Idol3Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-3");
        }
        if (choice == 3) // Idol 4
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Idol4Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-4");
        }
    }

    /// <summary>
    /// Mathf.RoundToInt rounds halves to even, so 1 or 2 fans lose none, 6 lose 2 and 10 lose 2.
    /// </summary>
    private void loseFans()
    {
        if (fanFollowers.Count > 0)
        {
            // The quarter is taken once, before the list shrinks: 12 fans lose 3.
            int lost = Mathf.RoundToInt(fanFollowers.Count * 0.25f);
            for (int i = 0; i < lost; ++i)
            {
                // Random.Range with int arguments excludes the upper bound, so any fan in the list
                // may be picked.
                int selector = Random.Range(0, fanFollowers.Count);
                Transform fan = fanFollowers[selector];
                // Each lost fan is released through its FanController before it leaves the list.
                fan.GetComponent<FanController>().returnToNormal();
                fanFollowers.RemoveAt(selector);
            }
        }
    }

    // Update is called every few times
    private void FixedUpdate()
    {
        // ==================== Moving the character ==================== //
        if (isGrounded)
        {
            if (!isGrab)
            {
                // Either axis at 0.1 or more counts as movement; below that the idol stops and
                // idles.
                if (Mathf.Abs(Input.GetAxisRaw(horizontalControl)) >= .1 || Mathf.Abs(Input.GetAxisRaw(verticalControl)) >= .1)
                {
                    // The dash goes the way the stick points.
                    faceDir.x = Input.GetAxisRaw(horizontalControl);
                    faceDir.y = Input.GetAxisRaw(verticalControl);
                    speed = walkspeed;

                    changeAnimationState(STATE_WALK);
                }
                else
                {
                    speed = 0f;
                    changeAnimationState(STATE_IDLE);
                }

                // Starting a dash sets 35, but the decrement begins on the next step, so speed
                // then runs 34, 33 … and the step that reaches 0 ends the dash.
                if (Input.GetButtonDown(fire1Control) || Input.GetButtonDown(fire2Control))
                {
                    isGrab = true;
                    slidespeed = 35f;
                }
            }
            else
            {
                // Requested every step; changeAnimationState ignores the repeats.
                changeAnimationState(STATE_CHARGE);

                slidespeed--;

                speed = slidespeed;

                if (slidespeed <= 0)
                {
                    isGrab = false;
                    changeAnimationState(STATE_IDLE);
                }
            }
        }

        // ==================== Rotation Sprite correct to face player  ==================== //
        if (moveDir.x < 0f )
        {
            // The unflipped sprite faces left; an x of zero keeps the last flip.
            spriteRender.flipX = false;
        }
        if (moveDir.x > 0)
        {
            spriteRender.flipX = true;
        }
        // ==================== Update Global Object  ==================== //
        if (currentControl == 1)
            StaticPref.totalP1Followers = fanFollowers.Count;
        if (currentControl == 2)
            StaticPref.totalP2Followers = fanFollowers.Count;

        // ==================== Practical update to prevent error (high depand level, hardware)  ==================== //
        rigidBody.MovePosition(rigidBody.position + transform.TransformDirection(moveDir) * speed * Time.deltaTime);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Objects with no tag return early; only the Fan, Idol and Ground tags matter below.
        if (collision.gameObject.tag == "Untagged") return;

        if (collision.gameObject.tag == "Fan")
        {
            if (isGrab)
            {
                // Hitting a fan ends the dash: with slidespeed at 0, the next grounded step takes
                // it below zero and clears isGrab.
                slidespeed = 0;
                speed = 0;
                // A fan that already follows this idol is not added again.
                if (collision.gameObject.GetComponent<FanController>().fanFollowing != transform)
                {
                    fanFollowers.Add(collision.gameObject.transform);
                }
            }
        }

        // ==================== Knockback when hit fan ==================== //
        if (collision.gameObject.tag == "Fan")
        {
            // chage to hit
            if (collision.gameObject.GetComponent<FanController>().isCharge)
            {
                // A charging fan costs followers whether or not this idol is dashing; this can run
                // right after a recruit in the block above.
                loseFans();

                changeAnimationState(STATE_HIT);

                // Leaving the ground stops input handling until a Ground collision. The push
                // points away from the fan: 8 units/s horizontally plus 4 up.
                isGrounded = false;

                Vector3 pushBackResult = (transform.position - collision.transform.position).normalized;

                GetComponent<Rigidbody>().velocity = new Vector3(pushBackResult.x * pushBack, 4f, pushBackResult.z * pushBack);
            }
        }

        if (collision.gameObject.tag == "Idol")
        {
            // Each idol runs this check against the other, so the dashing idol decides the outcome
            // on both sides.
            if (collision.gameObject.GetComponent<IdolController>().isGrab)
            {
                if (!isGrab)
                {
                    loseFans();
                    changeAnimationState(STATE_HIT);

                    isGrounded = false;

                    Vector3 pushBackResult = (transform.position - collision.transform.position).normalized;
                    GetComponent<Rigidbody>().velocity = new Vector3(pushBackResult.x * pushBack, 4f, pushBackResult.z * pushBack);
                }
                else
                {
                    // Both dashing: each is thrown back at double strength with no lift, stays
                    // grounded and keeps its fans.
                    Vector3 pushBackResult = (transform.position - collision.transform.position).normalized;

                    GetComponent<Rigidbody>().velocity = new Vector3(pushBackResult.x * (pushBack * 2), 0f, pushBackResult.z * (pushBack * 2));
                }
            }
        }

        if (collision.gameObject.tag == "Ground")
        {
            // OnCollisionEnter fires only when contact starts, so landing back on the ground is
            // what restores control after a knockback.
            isGrounded = true;
        }
    }

    private void changeAnimationState(int state)
    {
        // Repeated requests return early, so the animator parameter is written only when the state
        // changes.
        if (_currentAnimationState == state) return;

        switch (state)
        {
            case STATE_WALK:
                animator.SetInteger("state", STATE_WALK);
                break;
            case STATE_CHARGE:
                animator.SetInteger("state", STATE_CHARGE);
                break;
            case STATE_HIT:
                animator.SetInteger("state", STATE_HIT);
                break;
            case STATE_IDLE:
                animator.SetInteger("state", STATE_IDLE);
                break;
        }
        _currentAnimationState = state;
    }
}
