/*
 * Holds player choices and follower totals in static fields that any script can read and set
 * without a reference; the instance property finds an existing StaticPref or adds one to a new
 * GameObject.
 */
using UnityEngine;

public class StaticPref : MonoBehaviour {

    static StaticPref instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(StaticPref)) as StaticPref;
                if (mInstance == null)
                {
                    mInstance = new GameObject("StaticPref").AddComponent<StaticPref>();
                }
            }
            return mInstance;
        }
    }
    static StaticPref mInstance = null;

    public static int player1Choice = 0;
    public static int player2Choice = 0;

    public static int totalP1Followers = 0;
    public static int totalP2Followers = 0;
}
