/*
 * Counts a two-minute round down in game time, mirrors the whole seconds into a text and its
 * shadow, and loads the result scene when time runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour
{
    private Text textUI;
    private Text shadowTextUI;

    private float timeLeft = 120;

    private bool isSceneLoading = false;

    // Use this for initialization
    void Start()
    {
        textUI = GameObject.Find("TimerText").GetComponent<Text>();
        shadowTextUI = GameObject.Find("ShadowText").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag makes the async load start only once, since Update keeps running until the
        // scene switches.
        if (timeLeft <= 1)
        {
            if (!isSceneLoading)
            {
                SceneManager.LoadSceneAsync("ResultScreen");
                isSceneLoading = true;
            }

        }
        else
        {
            timeLeft -= Time.deltaTime;
            textUI.text = Mathf.Floor(timeLeft).ToString();
            shadowTextUI.text = Mathf.Floor(timeLeft).ToString();
        }


    }
}
