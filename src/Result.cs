/*
 * Plays the end-of-round result sequence and then returns to the Title scene. Awake reads each
 * player's follower count and idol choice from StaticPref, dresses both idols, spawns one fan per
 * follower on each side and starts the state machine that FixedUpdate runs. This object pans from
 * side A (target1) to side B (target2) to the centre (target3), the two squads march into the
 * centre and vanish, and three explosions play. The view then moves to target4 if player 1 wins or
 * target5 otherwise, where a looping wave of the winner's fans sweeps in, pushes the losing idol
 * away and drops the winner's sign. Ties go to player 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Result : MonoBehaviour {

    private Transform target1;
    private Transform target2;
    private Transform target3;
    private Transform target4;
    private Transform target5;

    /// <summary>
    /// Seconds into the current tween: pans last 2 seconds, and the sign drop reaches its end after
    /// 0.5.
    /// </summary>
    private float elapsedTweenTime = 0f;
    /// <summary>
    /// Seconds waited before a pan or between explosions; in the last phase it counts physics steps
    /// instead.
    /// </summary>
    private float elapsedTime = 0f;

    private GameObject fan;
    private GameObject explosiveFan;

    /// <summary>
    /// Player 1's fans: first the squad, and later the wave if player 1 wins.
    /// </summary>
    private List<GameObject> fansA = new List<GameObject>();
    private List<GameObject> fansB = new List<GameObject>();

    private SceneState sceneState;

    /// <summary>
    /// Bash countdown: it drops every 2 seconds and spawns an explosion while it stays above 0, so
    /// 4 gives three explosions before the winner is shown.
    /// </summary>
    private int turnResult = 4;
    /// <summary>
    /// Overwritten in Awake from StaticPref.
    /// </summary>
    private int totalFansP1 = 1;
    private int totalFansP2 = 1;

    /// <summary>
    /// X where wave fans respawn after passing the far end; set when the wave is created.
    /// </summary>
    private float waveStartA;
    private float waveStartB;

    private Vector3 startingPos;
    private Vector3 endPos;

    /// <summary>
    /// Set once any wave fan reaches the loser's spot; it starts the push and the sign drop and is
    /// never cleared.
    /// </summary>
    private bool isIdolStamped = false;

    private bool isSceneLoading = false;

    private Animator animatorIdolP1;
    private SpriteRenderer spriteRenderIdolP1;

    private Animator animatorIdolP2;
    private SpriteRenderer spriteRenderIdolP2;

    /// <summary>
    /// Phases run in the listed order; each case in FixedUpdate sets up the next phase and switches
    /// to it.
    /// </summary>
    enum SceneState
    {
        ShowSideA,
        ShowSideB,
        GoingCenter,
        Charge,
        Bash,
        TowardToLoser,
        Wavality
    }

    private GameObject idol1;
    private GameObject idol2;

    private GameObject p1WinSign;
    private GameObject p2WinSign;

    private GameObject fightSmoke;

    private GameObject globalObject;

    // Use this for initialization
    void Awake()
    {
        globalObject = GameObject.Find("GlobalObject");
        totalFansP1 = StaticPref.totalP1Followers;
        totalFansP2 = StaticPref.totalP2Followers;

        // Finds Idol1 and Idol2 by name, so both must exist in the scene.
        setIdolPlayer();

        p1WinSign = GameObject.Find("P1Wins");
        p2WinSign = GameObject.Find("P2Wins");

        fan = Resources.Load("FanResult") as GameObject;
        explosiveFan = Resources.Load("FanExplosive") as GameObject;

        fightSmoke = GameObject.Find("Fighting-smoke_0");

        // The Cube objects serve only as positions for spawning, pans and the wave.
        target1 = GameObject.Find("Cube1").transform;
        target2 = GameObject.Find("Cube2").transform;
        target3 = GameObject.Find("Cube3").transform;
        target4 = GameObject.Find("Cube4").transform;
        target5 = GameObject.Find("Cube5").transform;

        // The squads need the follower totals read above and target1 and target2 found first.
        createSideSquadA();
        createSideSquadB();

        sceneState = SceneState.ShowSideA;
    }

    /// <summary>
    /// Same choice-to-asset mapping as IdolController.selectedIdol; choices outside 0 to 3 keep
    /// what the scene set.
    /// </summary>
    private void setIdolPlayer()
    {
        // Player 1 Idol
        idol1 = GameObject.Find("Idol1");
        animatorIdolP1 = idol1.transform.GetComponent<Animator>();
        spriteRenderIdolP1 = idol1.transform.GetComponent<SpriteRenderer>();

        switch (StaticPref.player1Choice)
        {
            case 0: // Idol 1
                animatorIdolP1.runtimeAnimatorController = Resources.Load("Sprites/Idol1Controller") as RuntimeAnimatorController;
                spriteRenderIdolP1.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-1");
                break;
            case 1: // Idol 2
                animatorIdolP1.runtimeAnimatorController = Resources.Load("Sprites/Idol2Controller") as RuntimeAnimatorController;
                spriteRenderIdolP1.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-2");
                break;
            case 2: // Idol 3
                animatorIdolP1.runtimeAnimatorController = Resources.Load("Sprites/Idol3Controller") as RuntimeAnimatorController;
                spriteRenderIdolP1.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-3");
                break;
            case 3: // Idol 4
                animatorIdolP1.runtimeAnimatorController = Resources.Load("Sprites/Idol4Controller") as RuntimeAnimatorController;
                spriteRenderIdolP1.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-4");
                break;
        }

        // 2 is the value IdolController uses for its hit state on the same "state" parameter.
        animatorIdolP1.SetInteger("state", 2);

        // Player 2 Idol
        idol2 = GameObject.Find("Idol2");
        animatorIdolP2 = idol2.transform.GetComponent<Animator>();
        spriteRenderIdolP2 = idol2.transform.GetComponent<SpriteRenderer>();

        switch (StaticPref.player2Choice)
        {
            case 0: // Idol 1
                animatorIdolP2.runtimeAnimatorController = Resources.Load("Sprites/Idol1Controller") as RuntimeAnimatorController;
                spriteRenderIdolP2.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-1");
                break;
            case 1: // Idol 2
                animatorIdolP2.runtimeAnimatorController = Resources.Load("Sprites/Idol2Controller") as RuntimeAnimatorController;
                spriteRenderIdolP2.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-2");
                break;
            case 2: // Idol 3
                animatorIdolP2.runtimeAnimatorController = Resources.Load("Sprites/Idol3Controller") as RuntimeAnimatorController;
                spriteRenderIdolP2.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-3");
                break;
            case 3: // Idol 4
                animatorIdolP2.runtimeAnimatorController = Resources.Load("Sprites/Idol4Controller") as RuntimeAnimatorController;
                spriteRenderIdolP2.sprite = Resources.Load<Sprite>("Sprites/Idol-Character-4");
                break;
        }

        animatorIdolP2.SetInteger("state", 2);
    }

    private void createSideSquadA()
    {
        // A player with N followers gets N fans.
        for (var i = 0; i < totalFansP1; i++)
        {
            // X is spread within 5 units either side of target1, and z is fixed at -5.
            fansA.Add(Instantiate(fan, 
                new Vector3(
                    Random.Range(target1.position.x - 5f,target1.position.x + 5f ), 
                    Random.Range(target1.position.y - 1f, target1.position.y - 3f), 
                    -5f), 
                Quaternion.identity));
        }
    }

    /// <summary>
    /// Mirror of side A around target2 for player 2's followers; zero followers spawn no fans.
    /// </summary>
    private void createSideSquadB()
    {
        for (var i = 0; i < totalFansP2; i++)
        {
            fansB.Add(Instantiate(fan, 
                new Vector3(
                    Random.Range(target2.position.x - 5f, target2.position.x + 5f), 
                    Random.Range(target2.position.y  - 1f, target2.position.y - 3f) , 
                    -5f), 
                Quaternion.identity));
        }
    }

    private void onExplosiveFan()
    {
        // Spawned at the centre at z -5 and not kept in any list.
        Instantiate(explosiveFan, new Vector3(target3.position.x, target3.position.y, -5f), Quaternion.identity);
    }

    /// <summary>
    /// Lines up 30 fans one unit apart going left from 15 units left of target4, so x runs from
    /// target4.x - 15 to target4.x - 44.
    /// </summary>
    private void createWaveArmyA()
    {
        waveStartA = target4.position.x - 15;

        float waveX = waveStartA;
        for (int i = 0; i <= 29; i++)
        {
            fansA.Add(Instantiate(fan, new Vector3(waveX, Random.Range(target1.position.y - 1f, target1.position.y - 3f), -5f), Quaternion.identity));
            waveX -= 1;
        }
    }

    /// <summary>
    /// Mirror for player 2: 30 fans from target5.x + 15 out to target5.x + 44.
    /// </summary>
    private void createWaveArmyB()
    {
        waveStartB = target5.position.x + 15;

        float waveX = waveStartB;
        for (int i = 0; i <= 29; i++)
        {
            fansB.Add(Instantiate(fan, new Vector3(waveX, Random.Range(target2.position.y - 1f, target2.position.y - 3f), -5f), Quaternion.identity));
            waveX += 1;
        }
    }
    
    void FixedUpdate()
    {
        // Every pan lerps this object's position between startingPos and endPos at z -38.3.
        switch (sceneState)
        {
            case SceneState.ShowSideA:
                // Resets the timers and queues the first pan, target1 to target2, in a single
                // step.
                elapsedTime = 0f;
                elapsedTweenTime = 0f;
                startingPos = new Vector3(target1.position.x, target1.position.y, -38.3f);
                endPos = new Vector3(target2.position.x, target2.position.y, -38.3f);

                sceneState = SceneState.ShowSideB;
                break;
            case SceneState.ShowSideB:
                // Holds on side A for 1.5 s, then pans for 2 s with t = elapsedTweenTime / 2, so
                // at 1 s the view is halfway.
                if (elapsedTime < 1.5f)
                {
                    elapsedTime += Time.deltaTime;
                }
                else if (elapsedTime >= 1.5f)
                {
                    if (elapsedTweenTime < 2f)
                    {
                        transform.position = Vector3.Lerp(startingPos, endPos, (elapsedTweenTime / 2f));
                        elapsedTweenTime += Time.deltaTime;
                    }
                    else
                    {
                        // Queues the pan from side B to the centre and restarts both timers.
                        elapsedTime = 0f;
                        startingPos = new Vector3(target2.position.x, target2.position.y, -38.3f);
                        endPos = new Vector3(target3.position.x, target3.position.y, -38.3f);
                        elapsedTweenTime = 0f;

                        sceneState = SceneState.GoingCenter;
                    }
                }
                break;
            case SceneState.GoingCenter:
                if (elapsedTime < 1.5f)
                {
                    elapsedTime += Time.deltaTime;
                }
                else
                {
                    if (elapsedTweenTime < 2f)
                    {
                        transform.position = Vector3.Lerp(startingPos, endPos, (elapsedTweenTime / 2f));
                        elapsedTweenTime += Time.deltaTime;
                    }
                    else
                    {
                        sceneState = SceneState.Charge;
                    }
                }
                break;
            case SceneState.Charge:
                // ToArray loops over a copy so fans can be removed inside the loop; each fan moves
                // 1 unit per physics step, so a fan 10 units out takes 10 steps.
                foreach (var fan in fansA.ToArray())
                {
                    if (fan != null)
                    {
                        fan.transform.position = new Vector3(fan.transform.position.x + 1, fan.transform.position.y, fan.transform.position.z);
                        if (fan.transform.position.x >= target3.position.x)
                        {
                            fansA.Remove(fan);
                            Destroy(fan);

                            // The first fan to arrive moves the smoke to z -3.7; later arrivals
                            // set the same value.
                            fightSmoke.transform.position = new Vector3(fightSmoke.transform.position.x, fightSmoke.transform.position.y, -3.7f);
                        }
                    }
                }

                foreach (var fan in fansB.ToArray())
                {
                    if (fan != null)
                    {
                        fan.transform.position = new Vector3(fan.transform.position.x - 1, fan.transform.position.y, fan.transform.position.z);
                        if (fan.transform.position.x <= target3.position.x)
                        {
                            fansB.Remove(fan);
                            Destroy(fan);

                            fightSmoke.transform.position = new Vector3(fightSmoke.transform.position.x, fightSmoke.transform.position.y, -3.7f);
                        }
                    }
                }

                // A player with no followers has an empty list from the start, so the phase ends
                // once the other squad has arrived.
                if (fansA.Count == 0 && fansB.Count == 0) 
                {
                    elapsedTime = 0f;
                    sceneState = SceneState.Bash;
                }
                break;
            case SceneState.Bash:
                if (elapsedTime < 2f)
                {
                    elapsedTime += Time.deltaTime;
                }
                else {
                    // The count goes 4 → 3, 2, 1, each spawning an explosion and restarting the 2
                    // s wait; at 0 the winner is decided, about 8 s after the squads meet.
                    turnResult--;

                    if (turnResult > 0)
                    {
                        elapsedTime = 0f;
                        onExplosiveFan();
                    }
                    else
                    {
                        // >= gives ties to player 1; the view pans to target4 when player 1 wins
                        // and to target5 otherwise.
                        if (totalFansP1 >= totalFansP2)
                        {
                            startingPos = new Vector3(target3.position.x, target3.position.y, -38.3f);
                            endPos = new Vector3(target4.position.x, target4.position.y, -38.3f);
                        }
                        else
                        {
                            startingPos = new Vector3(target3.position.x, target3.position.y, -38.3f);
                            endPos = new Vector3(target5.position.x, target5.position.y, -38.3f);
                        }

                        elapsedTweenTime = 0f;

                        sceneState = SceneState.TowardToLoser;
                    }
                }
            break;
            case SceneState.TowardToLoser:
                // After the 2 s pan, the winner's wave is spawned and that player's sign is set to
                // drop from where it is to y 0.5, z -5.39.
                if (elapsedTweenTime < 2f)
                {
                    transform.position = Vector3.Lerp(startingPos, endPos, (elapsedTweenTime / 2f));
                    elapsedTweenTime += Time.deltaTime;
                }
                else
                {
                    if (totalFansP1 >= totalFansP2)
                    {
                        createWaveArmyA();

                        startingPos = new Vector3(p1WinSign.transform.position.x, p1WinSign.transform.position.y, p1WinSign.transform.position.z);
                        endPos = new Vector3(p1WinSign.transform.position.x, 0.5f, -5.39f);
                    }
                    else
                    {
                        createWaveArmyB();

                        startingPos = new Vector3(p2WinSign.transform.position.x, p2WinSign.transform.position.y, p2WinSign.transform.position.z);
                        endPos = new Vector3(p2WinSign.transform.position.x, 0.5f, -5.39f);
                    }
                    
                    elapsedTweenTime = 0f;
                    elapsedTime = 0f;
                    sceneState = SceneState.Wavality;
                }
                break;
            case SceneState.Wavality:
                // Only the winner's list holds fans here, because Charge emptied both squads and
                // only one wave was added.
                if (fansA.Count > 0)
                {
                    foreach (var fan in fansA)
                    {
                        if (fan != null)
                        {
                            fan.transform.GetComponent<SpriteRenderer>().flipX = true;
                            fan.transform.position = new Vector3(fan.transform.position.x + .25f, fan.transform.position.y, fan.transform.position.z);
                            // A wave fan that passes 15 units beyond the loser's target wraps back
                            // to waveStartA, so the wave loops until the scene changes.
                            if (fan.transform.position.x >= target4.position.x + 15)
                            {
                                fan.transform.position = new Vector3(waveStartA, fan.transform.position.y, fan.transform.position.z);
                            }
                            // The push starts as soon as any wave fan reaches target4's x.
                            if (fan.transform.position.x >= target4.position.x)
                            {
                                isIdolStamped = true;
                            }
                        }
                    }
                    if (isIdolStamped)
                    {
                        // The losing idol slides 0.2 units to the right every step for as long as
                        // the scene lasts.
                        idol2.transform.position = new Vector3(idol2.transform.position.x + .2f, idol2.transform.position.y, idol2.transform.position.z);
                        if (elapsedTweenTime < 3f)
                        {
                            // Dividing by 0.5 makes t reach 1 after half a second; Lerp clamps t,
                            // so the sign stays at endPos for the rest of the 3 s.
                            p1WinSign.transform.position = Vector3.Lerp(startingPos, endPos, (elapsedTweenTime / .5f));
                            elapsedTweenTime += Time.deltaTime;
                        }
                        else
                        {
                            if (elapsedTime <= 3f)
                            {
                                // Counts steps, not seconds: going from 0 to 4 takes four steps,
                                // and the step after that loads Title once.
                                elapsedTime++;
                            }
                            else if (!isSceneLoading)
                            {
                                SceneManager.LoadSceneAsync("Title");
                                isSceneLoading = true;
                            }
                        }
                    }
                }
                // Mirror for player 2's wave, which moves left toward target5 and pushes idol1
                // left.
                if (fansB.Count > 0)
                {
                    foreach (var fan in fansB)
                    {
                        if (fan != null)
                        {
                            fan.transform.position = new Vector3(fan.transform.position.x - .25f, fan.transform.position.y, fan.transform.position.z);
                            if (fan.transform.position.x <= target5.position.x - 15)
                            {
                                fan.transform.position = new Vector3(waveStartB, fan.transform.position.y, fan.transform.position.z);
                            }
                            if (fan.transform.position.x <= target5.position.x)
                            {
                                isIdolStamped = true;
                            }
                        }
                    }

                    if (isIdolStamped)
                    {
                        idol1.transform.position = new Vector3(idol1.transform.position.x - .2f, idol1.transform.position.y, idol1.transform.position.z);
                        if (elapsedTweenTime < 3f)
                        {
                            p2WinSign.transform.position = Vector3.Lerp(startingPos, endPos, (elapsedTweenTime / .5f));
                            elapsedTweenTime += Time.deltaTime;
                        }
                        else
                        {
                            if (elapsedTime <= 3f)
                            {
                                elapsedTime++;
                            }
                            else if (!isSceneLoading)
                            {
                                SceneManager.LoadSceneAsync("Title");
                                isSceneLoading = true;
                            }
                        }
                    }
                }
                break;
        }
        
    }
}
