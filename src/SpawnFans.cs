/*
 * Spawns groups of fans from the "Fan" resource into a list; Start spawns one group, and Update
 * spawns another once every listed fan is following something.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpawnFans : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> fans;

    GameObject fan;

    void Start()
    {
        spawn();
    }

    void Update()
    {
        if(checkCountExist() <= 0)
        {
            spawn();
        }
    }

    /// <summary>
    /// Counts the fans with no fanFollowing set: 5 fans with 5 of them following gives 0, so Update
    /// spawns a new group.
    /// </summary>
    int checkCountExist()
    {
        int count = fans.Count;

        foreach (GameObject fan in fans)
        {
            if (fan.GetComponent<FanController>().fanFollowing != null)
            {
                count--;
            }
        }

        return count;
    }

    void spawn()
    {
        fan = Resources.Load("Fan") as GameObject;

        // Random.Range(3, 8) returns 3 to 7, rolled once for the group.
        int groupSize = Random.Range(3, 8);
        for (int i = 0; i < groupSize; i++)
        {
            fans.Add(Instantiate(fan, new Vector3(Random.Range(-18.95f, 18.95f), 1.3f, Random.Range(-15.02f, 15.02f)), Quaternion.identity));
        }
    }
}
