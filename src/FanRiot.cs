/*
 * Gives a crowd fan one of twelve random character looks and starts it in its walk animation, with
 * no movement or removal of its own. Start fetches the SpriteRenderer and Animator, loads one
 * controller and sprite pair from Resources by a roll of 1 to 12, and only then sets the "state"
 * parameter.
 */
using System;
using UnityEngine;
public class FanRiot : MonoBehaviour
{
    private Animator animator;
    /// <summary>
    /// Both component references are filled in Start and used only there.
    /// </summary>
    private SpriteRenderer spriteRender;

    // Use this for initialization
    void Start()
    {
        spriteRender = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        // The int overload excludes the maximum, giving 1 to 12. Rolls 1–4 are Normal skins, 5–8
        // Tsun and 9–12 Agressive, and each roll matches exactly one branch.
        var randChara = UnityEngine.Random.Range(1, 13);
        if (randChara == 1)
        {
            // Controller and sprite are loaded as a matching pair. The as cast yields null when
            // the asset is missing or is not a controller.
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
        // 1 is the value FanController uses for walking. It is set after the swap so it reaches
        // the controller just loaded, and nothing in this class changes it afterwards.
        animator.SetInteger("state", 1);
    }
}
