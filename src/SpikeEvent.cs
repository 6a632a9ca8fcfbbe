using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds spike groups by column; TriggerSpikes has no effect for any level and nothing calls it.
/// </summary>
public class SpikeEvent : MonoBehaviour
{

    float timer = 0;
    [SerializeField] List<GameObject> leftSpikes = new List<GameObject>();
    [SerializeField] List<GameObject> midSpikes  = new List<GameObject>();
    [SerializeField] List<GameObject> rightSpikes  = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void TriggerSpikes(int level)
    {

        switch (level)
        {
            case 1:
             
                break;

            case 2:
                
                break;

            case 3:
              
                break;

            case 4:
                
                break;

           

        }
    }
}
