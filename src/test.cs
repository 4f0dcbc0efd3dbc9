/*
 * On start, finds every object tagged LeftCollision or RightCollision, disables each one's
 * BoxCollider2D, then turns a random subset of each side back on. enabledCount adds up how many
 * were re-enabled, and Update clears it at four.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour
{
    public List<GameObject> collidingObjectsLeft;
    public List<GameObject> collidingObjectsRight;
    int enabledCount;

    // Use this for initialization
    void Start()
    {
        SetCollidersActive();
    }

    void SetCollidersActive()
    {
        // These lists are rebuilt from the scene, so the removals below shrink only the lists, not
        // the scene.
        collidingObjectsLeft = new List<GameObject>(GameObject.FindGameObjectsWithTag("LeftCollision"));
        collidingObjectsRight = new List<GameObject>(GameObject.FindGameObjectsWithTag("RightCollision"));

        // Each tagged object needs a BoxCollider2D, or GetComponent returns null and this
        // assignment throws.
        foreach(GameObject g in collidingObjectsLeft)
        {
            g.GetComponent<BoxCollider2D>().enabled = false;
        }

        foreach (GameObject g in collidingObjectsRight)
        {
            g.GetComponent<BoxCollider2D>().enabled = false;
        }

        // Integer Random.Range excludes its upper bound, so with 5 left objects leftCount falls
        // between 0 and 2.
        int leftCount = Random.Range(0, collidingObjectsLeft.Count - 2);
        int rightCount = Random.Range(0, collidingObjectsRight.Count - 2);
        

        // Removing each picked entry keeps it from being picked again, so leftCount distinct
        // colliders end up enabled.
        for (int i = 0; i < leftCount; i++)
        {
            int index = Random.Range(0, collidingObjectsLeft.Count);

            collidingObjectsLeft[index].GetComponent<BoxCollider2D>().enabled = true;
            enabledCount++;
            collidingObjectsLeft.RemoveAt(index);
        }
        for (int i = 0; i < rightCount; i++)
        {
            int index = Random.Range(0, collidingObjectsRight.Count);

            collidingObjectsRight[index].GetComponent<BoxCollider2D>().enabled = true;
            enabledCount++;
            collidingObjectsRight.RemoveAt(index);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only an exact count of 4 resets the counter; higher counts stay as they are.
        if(enabledCount.ToString() == "4")
        {
            enabledCount = 0;
        }
    }
}
