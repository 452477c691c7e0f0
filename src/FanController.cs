/*
 * Drives one wandering crowd fan as a small state machine ticked from FixedUpdate. It idles and
 * walks in random directions, and depending on its type it either flees nearby idols (Tsun) or
 * charges them (Agressive). When a grabbed idol collides with it, the fan is knocked back, loses
 * health while grounded, and at zero health starts trailing that idol. returnToNormal later knocks
 * it loose and sends it back to idling. Start must run first because it picks the type, loads the
 * skin, caches the idols and sets health, and every timer counts FixedUpdate ticks rather than
 * seconds.
 */
using UnityEngine;

public class FanController : MonoBehaviour
{
    private enum action
    {
        Idle = 0,
        Walk = 1,
        HitNormal = 2,
        HitBack = 3,
        Follow = 4,
        Run = 5,
        Charge = 6
    };
    /// <summary>
    /// Current behaviour. FixedUpdate dispatches on it each tick, and the collision handler,
    /// returnToNormal and the behaviour methods themselves all overwrite it.
    /// </summary>
    private action fanState;
    /// <summary>
    /// Counts down one per tick in idle and walk. Because it starts at 0, the first idle tick drops
    /// it to −1 and the fan starts walking at once.
    /// </summary>
    private float timerToGo;
    /// <summary>
    /// Direction used by FixedUpdate, which passes it through transform.TransformDirection, so it
    /// is read in this object's local space. It is zero while idling.
    /// </summary>
    private Vector3 moveDir;
    [HideInInspector]
    public Transform fanFollowing;
    /// <summary>
    /// Unnormalised x/z heading kept apart from moveDir, so wall bounces can mirror one component
    /// and then renormalise.
    /// </summary>
    private Vector2 faceDir;
    private bool isGrounded = false;
    /// <summary>
    /// Horizontal knockback speed; wall contacts during a hit use half of it.
    /// </summary>
    private float pushBack = 8;
    public float walkspeed = 6;
    public float runspeed = 9;
    /// <summary>
    /// Speed applied along moveDir in FixedUpdate. It is set by walk, run and onCharge and keeps
    /// its last value otherwise.
    /// </summary>
    private float speed = 0;
    [HideInInspector]
    public bool isCharge = false;
    private float chargeSpeed = 0;
    /// <summary>
    /// Filled once in Start, so idols tagged later are never checked by lookOut, run or
    /// findToCharge.
    /// </summary>
    private GameObject[] Idols;
    /// <summary>
    /// Public, but Start overwrites it with a random pick, so a value set in the Inspector does not
    /// survive.
    /// </summary>
    public string fanType = "Normal";
    /// <summary>
    /// Cooldown in ticks before an Agressive fan may look for an idol to charge.
    /// </summary>
    private float temperDown;

    //animation part
    private const int STATE_IDLE = 0;
    /// <summary>
    /// These values are written unchanged into the Animator's integer "state" parameter, so they
    /// must match the transitions in each loaded controller.
    /// </summary>
    private const int STATE_WALK = 1;
    private const int STATE_INLOVE_WALK1 = 2;
    private const int STATE_INLOVE_WALK2 = 3;
    private const int STATE_HIT = 4;
    private const int STATE_AVOID = 5;
    private const int STATE_CHARGE = 6;
    private Animator animator;
    private SpriteRenderer spriteRender;



    /// <summary>
    /// Six headings on the x/z plane: the four axes plus two diagonals. changeDirection normalises
    /// them, but returnToNormal scales them raw, so a diagonal there gives a stronger horizontal
    /// push, about 11.3 instead of 8.
    /// </summary>
    private Vector2[] directions = { new Vector2(0, -1), new Vector2(-1, 0), new Vector2(1, 0) , new Vector2(0, 1), new Vector2(1, 1), new Vector2(-1, -1) };

    /// <summary>
    /// Starts at STATE_IDLE, so a first request for STATE_IDLE never reaches the Animator.
    /// </summary>
    private int _currentAnimationState = STATE_IDLE;
    /// <summary>
    /// Number of grounded hit ticks before the fan starts following. Start raises it to 2 for Tsun
    /// and 3 for Agressive.
    /// </summary>
    private int health = 1;

    void Start()
    {
        //special pudge
        string[] fanTypes = { "Normal", "Tsun", "Agressive" };
        // With an int length Range excludes the maximum, so each of the three types is equally
        // likely.
        fanType = fanTypes[UnityEngine.Random.Range(0, fanTypes.Length)];
        // Must follow the type pick because the skin set depends on fanType. It also fills the
        // animator and spriteRender fields that changeAnimationState and flipDir need.
        setRandomSkin();

        fanState = action.Idle;
        Idols = GameObject.FindGameObjectsWithTag("Idol");
        // The same 30–300 tick range is used every time the cooldown is reset.
        temperDown = UnityEngine.Random.Range(30f, 300f);

        //special pudge more health
        if (fanType == "Tsun") health = 2;
        if (fanType == "Agressive") health = 3;
    }

    void FixedUpdate()
    {
        // In Follow the fan is moved by followIdol writing transform.position, so the Rigidbody
        // step is skipped in that state.
        if (fanState != action.Follow)
        {
            // Uses the speed and moveDir left by the previous tick's handler, since the switch
            // below runs afterwards. Inside FixedUpdate, Time.deltaTime returns the fixed step, so
            // a walkspeed of 6 covers 6 units per second.
            GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + transform.TransformDirection(moveDir) * speed * Time.deltaTime);
        }

        switch (fanState)
        {
            case action.Idle: idle(); break;
            case action.Walk: walk(); break;
            case action.HitNormal: hit(); break;
            case action.HitBack: hitBackToNormal(); break;
            case action.Follow: followIdol(); break;
            case action.Run: run(); break;
            case action.Charge: onCharge(); break;
        }
    }

    void idle()
    {
        changeAnimationState(STATE_IDLE);
        // Zeroing the direction stops movement, while speed keeps its last value.
        moveDir = new Vector3(0, 0, 0);
        timerToGo--;
        if (timerToGo <= 0)
        {
            fanState = action.Walk;
            // The same roll sets the walk length. changeDirection picks a new heading only on this
            // idle-to-walk change.
            timerToGo = UnityEngine.Random.Range(30f, 250f);
            changeDirection();
        }

        // The type checks run on every idle and walk tick and may override the state just chosen.
        lookOut();
        findToCharge();
    }

    void walk()
    {
        changeAnimationState(STATE_WALK);
        speed = walkspeed;
        timerToGo--;
        if (timerToGo <= 0)
        {
            fanState = action.Idle;
            timerToGo = UnityEngine.Random.Range(30f, 250f);
        }

        flipDir();
        lookOut();
        findToCharge();
    }

    void hit()
    {
        changeAnimationState(STATE_HIT);
        // Health drops once per tick while grounded, not once per hit. An Agressive fan at 3
        // reaches 0 on its third grounded tick and switches to Follow.
        if (isGrounded)
        {
            health--;
            if (health <= 0) fanState = action.Follow;
        }

        flipDir();
    }

    void hitBackToNormal()
    {
        //this case to make all normal fan back to normal again
        changeAnimationState(STATE_HIT);
        if (isGrounded)
        {
            // HitBack only waits for isGrounded. returnToNormal does not clear it, so a fan that
            // was already grounded resumes idling on the next tick.
            fanState = action.Idle;
        }

        flipDir();
    }

    void followIdol()
    {
        //winking or just love
        changeAnimationState(fanFollowing.name == "Idol1" ? STATE_INLOVE_WALK1 : STATE_INLOVE_WALK2);

        // Steps 0.15 units per tick toward the idol and stops within 3 units, so followers trail
        // at a gap instead of stacking on it.
        if ((fanFollowing.transform.position - transform.position).magnitude > 3)
        {
            transform.position = Vector3.MoveTowards(transform.position, fanFollowing.transform.position, 0.15f);
        }
    }

    void flipDir()
    {
        // A zero x leaves the current flip, so straight up or down moves keep the last facing.
        if (moveDir.x < 0)
        {
            spriteRender.flipX = false;
        }
        if (moveDir.x > 0)
        {
            spriteRender.flipX = true;
        }
    }

    /// <summary>
    /// Called from outside to release a follower. It clears the target, switches to HitBack and
    /// launches the fan 10 upward, with a raw directions entry scaled by pushBack; for example, (1,
    /// 1) gives velocity (8, 10, 8).
    /// </summary>
    public void returnToNormal()
    {

        fanFollowing = null;
        fanState = action.HitBack;
        var newMoveDir = directions[UnityEngine.Random.Range(0, directions.Length)];
        GetComponent<Rigidbody>().velocity = new Vector3(newMoveDir.x * pushBack, 10, newMoveDir.y * pushBack);
    }

    void run()
    {

        changeAnimationState(STATE_AVOID);
        // The direction comes from setRunDirection in lookOut, so the fan keeps fleeing along the
        // heading set when it was scared.
        speed = runspeed;
        // The run ends once no idol is within 10.
        fanState = action.Idle;
        foreach (var idol in Idols)
        {
            var dist = Vector3.Distance(idol.transform.position, transform.position);
            // Fleeing continues while any idol stays within 10, a wider radius than the 5 that
            // starts it, so a single step outside 5 does not end the run.
            if (dist <= 10) fanState = action.Run;
        }
        flipDir();
    }

    void findToCharge()
    {
        // aggressive will charge your taz hahaha
        if (fanType == "Agressive")
        {
            // temperDown drops once per idle or walk tick and is rerolled only below or when a
            // charge ends. The search starts once it reaches 0.
            if (temperDown <= 0)
            {
                if (!isCharge)
                {
                    // Idols are checked in order. A near one starts a charge and a far one rerolls
                    // the cooldown, so with several idols both can happen in one pass, and a later
                    // near idol replaces the target.
                    foreach (var idol in Idols)
                    {
                        var distZone = Vector3.Distance(idol.transform.position, transform.position);
                        //he will found you to charge if you are near
                        if (distZone < 6)
                        {
                            isCharge = true;
                            setTargetDirection(idol.transform);
                            fanState = action.Charge;
                            // 45 is the opening speed, and onCharge takes 1 off each tick.
                            chargeSpeed = 45;
                        }
                        else
                        {
                            temperDown = UnityEngine.Random.Range(30f, 300f);
                        }
                    }


                }

            }
            else
            {
                temperDown--;
            }

        }

    }

    void onCharge()
    {
        changeAnimationState(STATE_CHARGE);
        // Speed decays linearly. The first tick runs at 44, and on the 45th tick it reaches 0, so
        // the charge ends and the cooldown is rerolled.
        chargeSpeed--;
        speed = chargeSpeed;
        if (chargeSpeed <= 0)
        {
            //go out from charge loop
            isCharge = false;
            temperDown = UnityEngine.Random.Range(30f, 300f);
            fanState = action.Idle;
        }


    }

    void setTargetDirection(Transform target)
    {
        // calc new vector3 to find the position to go
        Vector3 targetPosition = (target.position - transform.position);
        faceDir.x = targetPosition.x;
        faceDir.y = targetPosition.z;
        // The height difference is dropped so the fan moves on the ground plane. faceDir keeps the
        // unnormalised offset for wall mirroring.
        moveDir = new Vector3(faceDir.x, 0, faceDir.y).normalized;
    }

    void setRunDirection(Transform target)
    {
        // The reversed offset points away from the idol. For example, an idol at (2, 0, 0) and a
        // fan at the origin give moveDir (−1, 0, 0).
        Vector3 targetPosition = (transform.position - target.position);
        faceDir.x = targetPosition.x;
        faceDir.y = targetPosition.z;
        moveDir = new Vector3(faceDir.x, 0, faceDir.y).normalized;
    }

    void lookOut()
    {
        //this type of fan easy to scare when some model is near
        if (fanType == "Tsun")
        {
            foreach (var idol in Idols)
            {
                var dist = Vector3.Distance(idol.transform.position, transform.position);
                // Any idol within 5 triggers flight. If several are within range, the last one in
                // the list sets the direction.
                if (dist < 5)
                {
                    fanState = action.Run;
                    setRunDirection(idol.transform);
                }
            }
        }
    }

    void changeDirection()
    {
        // Diagonals are normalised, so (1, 1) becomes about (0.71, 0, 0.71) and walking speed is
        // the same in every heading.
        var newMoveDir = directions[UnityEngine.Random.Range(0, directions.Length)];
        faceDir.x = newMoveDir.x;
        faceDir.y = newMoveDir.y;
        moveDir = new Vector3(faceDir.x, 0, faceDir.y).normalized;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Untagged contacts return before any of the tag checks below.
        if (collision.gameObject.tag == "Untagged") return;
        // Only an idol whose IdolController reports isGrab affects the fan, so the colliding
        // object must carry that component.
        if (collision.gameObject.tag == "Idol")
        {
            //collision detect the idol idle motion
            if (collision.gameObject.GetComponent<IdolController>().isGrab)
            {
                fanFollowing = collision.transform;
                fanState = action.HitNormal;
                // Cleared so hit() waits for the next Ground contact before counting health down.
                // Clearing isCharge lets findToCharge start a charge again later.
                isGrounded = false;
                isCharge = false;
                Vector3 targetPosition = (transform.position - collision.transform.position).normalized;
                // Knockback points away from the idol at 8 horizontally, with a lift of 2.5
                // upward.
                GetComponent<Rigidbody>().velocity = new Vector3(targetPosition.x * pushBack, 2.5f, targetPosition.z * pushBack);
            }
        }
        //if collision wall, pudge will go to opposite direction
        if (collision.gameObject.tag == "WallH")
        {
            if (fanState == action.HitNormal)
            {
                var pushDir = (transform.position - collision.transform.position).normalized;
                // A knocked-back fan that hits a wall is pushed away from the wall's centre at
                // half knockback speed, 4, with no vertical component.
                GetComponent<Rigidbody>().velocity = new Vector3(pushDir.x * (pushBack / 2), 0, pushDir.z * (pushBack / 2));
            }
            else
            {
                // Mirrors the heading stored in faceDir and keeps the mirror there: WallH flips x and
                // WallV flips z.
                faceDir.x *= -1;
                moveDir = new Vector3(faceDir.x, 0, faceDir.y).normalized;
            }

        }
        if (collision.gameObject.tag == "WallV")
        {
            if (fanState == action.HitNormal)
            {
                var pushDir = (transform.position - collision.transform.position).normalized;
                GetComponent<Rigidbody>().velocity = new Vector3(pushDir.x * (pushBack / 2), 0, pushDir.z * (pushBack / 2));
            }
            else
            {
                faceDir.y *= -1;
                moveDir = new Vector3(faceDir.x, 0, faceDir.y).normalized;
            }

        }
        //for ground check make sure the pudge is on ground
        if (collision.gameObject.tag == "Ground")
        {
            // isGrounded is set true only here and cleared only by an idol hit.
            isGrounded = true;
        }

    }

    //most of fanpudge will contain 4 model of animatioan, choose between them
    void setRandomSkin()
    {
        spriteRender = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        // Range(1, 5) gives 1 to 4, one of four skins per type. A fanType outside the three cases
        // keeps the prefab's sprite and controller.
        var randChara = UnityEngine.Random.Range(1, 5);
        switch (fanType)
        {
            case "Normal":
                if (randChara == 1)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Normal1Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Normal-Character-1");
                }
                if (randChara == 2)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Normal2Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Normal-Character-2");
                }
                if (randChara == 3)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Normal3Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Normal-Character-3");
                }
                if (randChara == 4)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Normal4Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Normal-Character-4");
                }
                break;
            case "Tsun":
                if (randChara == 1)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Tsun1Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Tsundere-Character-1");
                }

                if (randChara == 2)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Tsun2Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Tsundere-Character-2");
                }
                if (randChara == 3)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Tsun3Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Tsundere-Character-3");
                }
                if (randChara == 4)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Tsun4Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Tsundere-Character-4");
                }
                break;
            case "Agressive":
                if (randChara == 1)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Agressive1Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Agressive-Character-1");
                }
                if (randChara == 2)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Agressive2Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Agressive-Character-2");
                }
                if (randChara == 3)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Agressive3Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Agressive-Character-3");
                }
                if (randChara == 4)
                {
                    animator.runtimeAnimatorController = Resources.Load("Sprites/Agressive4Controller") as RuntimeAnimatorController;
                    spriteRender.sprite = Resources.Load<Sprite>("Sprites/Agressive-Character-4");
                }
                break;
        }
    }

    //switch to changing the current state to each differen state
    void changeAnimationState(int state)
    {
        // Every state handler calls this on each FixedUpdate, so repeats return early instead of
        // rewriting the parameter each tick.
        if (_currentAnimationState == state) return;

        switch (state)
        {
            case STATE_WALK: animator.SetInteger("state", STATE_WALK); break;
            case STATE_INLOVE_WALK1: animator.SetInteger("state", STATE_INLOVE_WALK1); break;
            case STATE_INLOVE_WALK2: animator.SetInteger("state", STATE_INLOVE_WALK2); break;
            case STATE_HIT: animator.SetInteger("state", STATE_HIT); break;
            case STATE_IDLE: animator.SetInteger("state", STATE_IDLE); break;
            case STATE_AVOID: animator.SetInteger("state", STATE_AVOID); break;
            case STATE_CHARGE: animator.SetInteger("state", STATE_CHARGE); break;
        }

        // The value is recorded even when it has no case, and in that case no parameter is
        // written.
        _currentAnimationState = state;
    }
}
