/*
 * Gives a spawned fan one of twelve character looks at random, puts its animator in the hit pose
 * and throws it with a random velocity, then removes it once it has fallen far below the scene.
 * Start does all the setup in one pass: it fetches the SpriteRenderer and Animator, swaps in a
 * matching controller and sprite loaded from Resources, sets the animation state and writes the
 * Rigidbody velocity. Update only watches the height.
 */
using System;
using UnityEngine;

public class ExplosiveFanController : MonoBehaviour
{
    private Animator animator;
    private SpriteRenderer spriteRender;
    // Use this for initialization
    void Start()
    {
        spriteRender = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        // The integer overload of Random.Range excludes its maximum, so this yields 1 to 12. Rolls
        // 1–4 pick the Normal set, 5–8 the Tsun set and 9–12 the Agressive set, and each roll
        // matches exactly one branch below.
        var randChara = UnityEngine.Random.Range(1, 13);
        if (randChara == 1)
        {
            // Controller and sprite are loaded as a pair so the sprite matches the animation
            // clips. The as cast yields null when the asset is missing or is not a controller.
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

        if (randChara == 5)
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Tsun1Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Tsundere-Character-1");
        }

        if (randChara == 6)
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Tsun2Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Tsundere-Character-2");
        }
        if (randChara == 7)
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Tsun3Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Tsundere-Character-3");
        }
        if (randChara == 8)
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Tsun4Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Tsundere-Character-4");
        }
        if (randChara == 9)
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Agressive1Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Agressive-Character-1");
        }
        if (randChara == 10)
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Agressive2Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Agressive-Character-2");
        }
        if (randChara == 11)
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Agressive3Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Agressive-Character-3");
        }
        if (randChara == 12)
        {
            animator.runtimeAnimatorController = Resources.Load("Sprites/Agressive4Controller") as RuntimeAnimatorController;
            spriteRender.sprite = Resources.Load<Sprite>("Sprites/Agressive-Character-4");
        }
        // 4 is the value FanController uses for its hit animation, so the thrown fan shows its hit
        // pose. It is set after the controller swap so it applies to the controller just loaded.
        animator.SetInteger("state", 4);

        // Integer Range again excludes the maximum, so x is −5 to 4 and y is 3 to 6, with z kept
        // at 0. A roll of (−5, 6) throws the fan upward toward negative x.
        GetComponent<Rigidbody>().velocity = new Vector3(UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(3, 7), 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Height is checked each frame, and once it is below −200 the GameObject is destroyed
        // along with this script.
        if (transform.position.y < -200) Destroy(gameObject);
    }



}
