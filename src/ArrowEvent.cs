/*
 * Spawns volleys of arrows at randomly picked spawn points and moves them rightward every frame.
 * SpawnArrow maps a level to a volley size, RandomChoicePos draws that many distinct points, and
 * spawnArrows creates one arrow per point and records the group in allEvents. Update moves every
 * arrow of every volley and, once any arrow of a volley reaches x 8.5, destroys that whole volley
 * and drops it from allEvents.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrowEvent : MonoBehaviour
{

    [SerializeField] private GameObject arrowPrefab;
    /// <summary>
    /// Must hold at least as many points as the largest volley, eight, or RandomChoicePos indexes
    /// an emptied list.
    /// </summary>
    [SerializeField] private List<GameObject> spawnPos;
    [SerializeField] public float arrowSpeed = 5f;
    [SerializeField] private int level;
    /// <summary>
    /// Each inner list is one volley, kept until its first arrow crosses x 8.5.
    /// </summary>
    private List<List<GameObject>> allEvents = new List<List<GameObject>>();
    private Vector3 direction = Vector3.right;

    private void Update()
    {
        for (int i = 0; i < allEvents.Count; i++)
        {
            List<GameObject> currentEvent = allEvents[i];

            for (int j = 0; j < currentEvent.Count; j++)
            {
                currentEvent[j].transform.position += direction * arrowSpeed * Time.deltaTime;
                // Checked after the move, so a volley is removed in the same frame its leading
                // arrow crosses.
                if (currentEvent[j].transform.position.x >= 8.5)
                {
                    DestroyAllObjectsInList(currentEvent);
                    // Removing from allEvents inside the loop shifts later volleys down one index,
                    // so i steps back to move the next volley this frame too.
                    allEvents.Remove(currentEvent);
                    i--;
                    // The volley's arrows are destroyed, so the inner loop stops instead of
                    // touching them.
                    break;
                }
            }

        }
    }

    /// <summary>
    /// Levels 1 to 4 give 4, 5, 7 and 8 arrows; any other value spawns nothing.
    /// </summary>
    public void SpawnArrow(int level)
    {
        switch (level)
        {
            case 1:
                spawnArrows(RandomChoicePos(4));
                break;

            case 2:
                spawnArrows(RandomChoicePos(5));
                break;

            case 3:
                spawnArrows(RandomChoicePos(7));
                break;

            case 4:
                spawnArrows(RandomChoicePos(8));
                break;

        }
    }

    private void spawnArrows(List<GameObject> currentPosition)
    {
        List<GameObject> arrows = new List<GameObject>();
        foreach (GameObject obj in currentPosition)
        {
            arrows.Add(Instantiate(arrowPrefab, obj.transform.position, Quaternion.identity));

        }
        allEvents.Add(arrows);
    }


    /// <summary>
    /// Draws from a copy so spawnPos keeps all points, and removing each pick stops repeats, e.g. 4
    /// picks from 10 points draw from 10, 9, 8 and 7 left.
    /// </summary>
    private List<GameObject> RandomChoicePos(int number)
    {
        List<GameObject> allPos = new List<GameObject>();
        foreach (GameObject obj in spawnPos)
        {
            allPos.Add(obj);
        }

        List<GameObject> choicedPos = new List<GameObject>();
        for (int i = 0; i < number; i++)
        {

            int randomIndex = UnityEngine.Random.Range(0, allPos.Count);
            choicedPos.Add(allPos[randomIndex]);
            allPos.Remove(allPos[randomIndex]);
        }
        return choicedPos;

    }

    private void DestroyAllObjectsInList(List<GameObject> objs)
    {
        foreach (GameObject obj in objs) Destroy(obj);
    }
}
