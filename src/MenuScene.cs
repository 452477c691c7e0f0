/*
 * Runs the two-player character select. Each player moves a sign over four idol portraits with the
 * horizontal axis and confirms with a fire button, which stores the pick in StaticPref. Each
 * frame, Update handles input for each player who has not confirmed, redraws the portraits from
 * selectionBool, then marks both current picks again. Once both players have confirmed, a
 * full-screen GUITexture fades toward white and the Main scene is loaded asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScene : MonoBehaviour {
    private GameObject[] selectionIdols;
    private GameObject selection01;
    private GameObject selection02;
    private GameObject selection03;
    private GameObject selection04;

    private GameObject signP1;
    private GameObject signP2;

    /// <summary>
    /// Filled by Resources.LoadAll in Start; entries 1 to 4 are the highlighted portraits and 5 to
    /// 8 the plain ones, in slot order.
    /// </summary>
    private Object[] selectionSprites;

    private float TimerFlashP1;

    private int currentSelectionP1 = 0;
    private int currentSelectionP2 = 0;

    /// <summary>
    /// One flag per portrait slot, where true draws the highlighted sprite; slot 0 starts true
    /// because both cursors begin there.
    /// </summary>
    private bool[] selectionBool = new bool[4] { true, false, false, false };

    /// <summary>
    /// Frame countdown that limits how fast the cursor moves while the stick is held.
    /// </summary>
    private float axisDelayP1 = 5;
    private float axisDelayP2 = 5;

    /// <summary>
    /// x and y are the confirmation flags of player 1 and player 2; 1 locks that player's input for
    /// the rest of the scene.
    /// </summary>
    private Vector2 playerSelected = new Vector2(0f, 0f);

    private GUITexture fadeTexture;

    private GameObject globalObject;

    /// <summary>
    /// Makes sure the async scene load is requested only once.
    /// </summary>
    private bool isSceneLoading = false;

    public float fadeSpeed = 1.5f;          

    // Use this for initialization
    void Start ()
    {
        globalObject = GameObject.Find("GlobalObject");

        selectionSprites = Resources.LoadAll("Sprites/SelectionIdol");
        selection01 = GameObject.Find("SelectionIdol_0");
        selection02 = GameObject.Find("SelectionIdol_1");
        selection03 = GameObject.Find("SelectionIdol_2");
        selection04 = GameObject.Find("SelectionIdol_3");

        // The slot order here matches the indices used by the cursors and by selectionBool.
        selectionIdols = new GameObject[4] { selection01, selection02, selection03, selection04 };

        signP1 = GameObject.Find("P1Sign");
        signP2 = GameObject.Find("P2Sign");
    }

    // Update is called once per frame
    void Update () {
        // ==================== P1 Controller ==================== //
        if (playerSelected.x == 0)
        {
            // While the stick is held, the count goes from 5 down to 0, where a move may fire,
            // then to -1 and back to 5. So a held stick moves the cursor on frame 5, then every
            // six frames.
            if(Input.GetAxis("P1_horizontal") != 0) // fixed axis control delay
            {
                axisDelayP1--;
                if (axisDelayP1 < 0)
                    axisDelayP1 = 5;
            }

            // A move needs the axis fully pushed, at -1 or beyond; left wraps from slot 0 to slot
            // 3.
            if (Input.GetAxis("P1_horizontal") <= -1 && axisDelayP1 == 0)
            {
                selectionBool[currentSelectionP1] = false;
                if (currentSelectionP1 == 0)
                {
                    currentSelectionP1 = 3;
                }
                else
                {
                    currentSelectionP1--;
                }
                selectionBool[currentSelectionP1] = true;

                // The sign keeps its own y and z and takes only the x of the chosen portrait.
                signP1.transform.position = new Vector3(selectionIdols[currentSelectionP1].transform.position.x, signP1.transform.position.y, signP1.transform.position.z);
            }

            // Right needs the axis at 1 or more and wraps from slot 3 to slot 0.
            if (Input.GetAxis("P1_horizontal") >= 1 && axisDelayP1 == 0)
            {
                selectionBool[currentSelectionP1] = false;
                if (currentSelectionP1 == 3)
                {
                    currentSelectionP1 = 0;
                }
                else
                {
                    currentSelectionP1++;
                }
                signP1.transform.position = new Vector3(selectionIdols[currentSelectionP1].transform.position.x, signP1.transform.position.y, signP1.transform.position.z);
            }

            // Confirming stores the slot as this player's choice; IdolController and Result read
            // it to pick the controller and sprite.
            if (Input.GetButtonDown("P1_fire1") || Input.GetButtonDown("P1_fire2"))
            {
                playerSelected.x = 1f;
                StaticPref.player1Choice = currentSelectionP1;
            }
        }


        // ==================== P2 Controller ==================== //
        if (playerSelected.y == 0)
        {
            // Same scheme for player 2, with its own countdown, cursor and sign.
            if (Input.GetAxis("P2_horizontal") != 0) // fixed axis control delay
            {
                axisDelayP2--;
                if (axisDelayP2 < 0)
                    axisDelayP2 = 5;
            }

            if (Input.GetAxis("P2_horizontal") <= -1 && axisDelayP2 == 0)
            {
                selectionBool[currentSelectionP2] = false;
                if (currentSelectionP2 == 0)
                {
                    currentSelectionP2 = 3;
                }
                else
                {
                    currentSelectionP2--;
                }

                selectionBool[currentSelectionP2] = true;

                signP2.transform.position = new Vector3(selectionIdols[currentSelectionP2].transform.position.x, signP2.transform.position.y, signP2.transform.position.z);
            }

            if (Input.GetAxis("P2_horizontal") >= 1 && axisDelayP2 == 0)
            {
                selectionBool[currentSelectionP2] = false;
                if (currentSelectionP2 == 3)
                {
                    currentSelectionP2 = 0;
                }
                else
                {
                    currentSelectionP2++;
                }

                signP2.transform.position = new Vector3(selectionIdols[currentSelectionP2].transform.position.x, signP2.transform.position.y, signP2.transform.position.z);
            }

            if (Input.GetButtonDown("P2_fire1") || Input.GetButtonDown("P2_fire2"))
            {
                playerSelected.y = 1f;
                StaticPref.player2Choice = currentSelectionP2;
            }
        }

        // ==================== Animation ==================== //
        if (selectionBool[0])
        {
            // The sprite index is slot plus 1 when highlighted and slot plus 5 otherwise.
            selection01.GetComponent<SpriteRenderer>().sprite = (Sprite)selectionSprites[1];
        }
        else
        {
            selection01.GetComponent<SpriteRenderer>().sprite = (Sprite)selectionSprites[5];
        }
        if (selectionBool[1])
        {
            selection02.GetComponent<SpriteRenderer>().sprite = (Sprite)selectionSprites[2];
        }
        else
        {
            selection02.GetComponent<SpriteRenderer>().sprite = (Sprite)selectionSprites[6];
        }
        if (selectionBool[2])
        {
            selection03.GetComponent<SpriteRenderer>().sprite = (Sprite)selectionSprites[3];
        }
        else
        {
            selection03.GetComponent<SpriteRenderer>().sprite = (Sprite)selectionSprites[7];
        }
        if (selectionBool[3])
        {
            selection04.GetComponent<SpriteRenderer>().sprite = (Sprite)selectionSprites[4];
        }
        else
        {
            selection04.GetComponent<SpriteRenderer>().sprite = (Sprite)selectionSprites[8];
        }

        // update animation selectionbox
        selectionBool[currentSelectionP1] = true;
        // Marking both picks after drawing means a new pick shows on the next frame, and a slot
        // stays lit while either cursor is on it, even after the other cursor leaves it and clears
        // its flag.
        selectionBool[currentSelectionP2] = true;

        // ==================== Finish ? ==================== //
        if (playerSelected.x == 1f && playerSelected.y == 1f)
        {
            // transition to Main Scene befor play
            FadeToWhite();

            // Lerp toward white never quite reaches full alpha, so the 0.95 threshold is what lets
            // the scene load, asked for once.
            if(fadeTexture.color.a >= .95f && !isSceneLoading)
            {
                // Update keeps running and fading until the loaded scene replaces this one.
                SceneManager.LoadSceneAsync("Main");
                isSceneLoading = true;
            }
        }
    }

    /// <summary>
    /// Awake runs before Start and before any Update, so fadeTexture is ready when FadeToWhite is
    /// first called.
    /// </summary>
    void Awake()
    {
        fadeTexture = GetComponent<GUITexture>();     // Get the GUITexture component.
        fadeTexture.pixelInset = new Rect(0f, -400f, Screen.width, Screen.height); // Set the texture so that it is the the size of the screen and covers it.
    }

    /// <summary>
    /// Each call moves the colour a fraction fadeSpeed × deltaTime of the remaining way: 1.5 × 1/60
    /// is 2.5% per frame at 60 fps.
    /// </summary>
    public void FadeToWhite()
    {
        // Lerp the colour of the texture between itself and white.
        fadeTexture.color = Color.Lerp(fadeTexture.color, Color.white, fadeSpeed * Time.deltaTime);
    }
}
