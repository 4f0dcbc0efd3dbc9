using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour
{
    public List<GameObject> collidingObjectsLeft;
    public List<GameObject> collidingObjectsRight;
    int p1;

    // Use this for initialization
    void Start()
    {
        SetCollidersActive();
    }

    void SetCollidersActive()
    {
        // Lists are rebuilt from tags on each call, so every tagged object is switched off first.
        collidingObjectsLeft = new List<GameObject>(GameObject.FindGameObjectsWithTag("LeftCollision"));
        collidingObjectsRight = new List<GameObject>(GameObject.FindGameObjectsWithTag("RightCollision"));

        foreach(GameObject g in collidingObjectsLeft)
        {
            g.GetComponent<BoxCollider2D>().enabled = false;
        }

        foreach (GameObject g in collidingObjectsRight)
        {
            g.GetComponent<BoxCollider2D>().enabled = false;
        }

        // Integer Random.Range excludes its upper bound, so with 5 left objects rnd falls between
        // 0 and 2.
        int rnd = Random.Range(0, collidingObjectsLeft.Count - 2);
        int rnd2 = Random.Range(0, collidingObjectsRight.Count - 2);
        

        for (int i = 0; i < rnd; i++)
        {
            int rnd3 = Random.Range(0, collidingObjectsLeft.Count);

            collidingObjectsLeft[rnd3].GetComponent<BoxCollider2D>().enabled = true;
            p1++;
            // Removing the object just enabled keeps it from being picked again in this loop.
            collidingObjectsLeft.RemoveAt(rnd3);
        }
        for (int i = 0; i < rnd2; i++)
        {
            int rnd3 = Random.Range(0, collidingObjectsRight.Count);

            collidingObjectsRight[rnd3].GetComponent<BoxCollider2D>().enabled = true;
            p1++;
            collidingObjectsRight.RemoveAt(rnd3);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The count resets only when it equals exactly 4 at the moment Update runs.
        if(p1.ToString() == "4")
        {
            p1 = 0;
        }
    }
}
