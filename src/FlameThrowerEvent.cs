/*
 * Groups the scene's flamethrowers and switches them on when EventManager asks. Start merges the
 * up and down lists into allFlameThrowers; startFlameThrowers then either arms five distinct
 * random ones for a 3-second burst or switches every one on with no end time, by level.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlameThrowerEvent : MonoBehaviour
{




    [SerializeField] List<GameObject> upFlameThrowers;
    [SerializeField] List<GameObject> downFlameThrowers;

    /// <summary>
    /// Filled in Start, so make5Active before Start would draw from an empty list.
    /// </summary>
    private List<GameObject> allFlameThrowers = new List<GameObject>();

    void Start()
    {


        foreach (GameObject obj in upFlameThrowers)
        {
            allFlameThrowers.Add(obj);
        }
        foreach (GameObject obj in downFlameThrowers)
        {
            allFlameThrowers.Add(obj);
        }


    }
    public void startFlameThrowers(int level)
    {
        switch (level)
        {
            // Level 2 takes the timed path, levels 3 and 4 switch all on, and any other value does
            // nothing.
            case 2:
                make5Active();
                break;

            case 3:
                makeAllFlamesActive();
                break;

            case 4:
                makeAllFlamesActive();
                break;

        }
    }

    private void make5Active()
    {
        // Works on a copy so removals prevent repeats without changing allFlameThrowers; fewer
        // than five entries would leave the copy empty before the loop ends.
        List<GameObject> copyAllFlameThrowers = new List<GameObject>(allFlameThrowers);
        for (int i = 0; i < 5; i++)
        {
            int randomIndex = Random.Range(0, copyAllFlameThrowers.Count);
            // Each listed object needs a FlameThrowerController, as the GetComponent result is
            // used directly.
            copyAllFlameThrowers[randomIndex].GetComponent<FlameThrowerController>().makeActive3Second();
            copyAllFlameThrowers.Remove(copyAllFlameThrowers[randomIndex]);
        }
    }

    private void makeAllFlamesActive()
    {
        foreach (GameObject obj in upFlameThrowers)
        {
            // makeActive sets no end time, so these keep firing once started.
            obj.GetComponent<FlameThrowerController>().makeActive();
        }
        foreach (GameObject obj in downFlameThrowers)
        {
            obj.GetComponent<FlameThrowerController>().makeActive();
        }
    }



}
