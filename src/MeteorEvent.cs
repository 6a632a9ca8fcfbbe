using UnityEngine;

public class MeteorEvent : MonoBehaviour
{
    [SerializeField] GameObject player;
    [SerializeField] GameObject meteorPrefab;
    private Vector2 spawnPos;



    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Spawns meteors within 2 units of a point 15 above the player; each falls 16, so it lands
    /// about 1 below the player's position at spawn.
    /// </summary>
    public void SpawnMeteor(int numberOfSpawn)
    {
        for (int i = 0; i < numberOfSpawn; i++)
        {
            spawnPos = UnityEngine.Random.insideUnitCircle * 2 + new Vector2(player.transform.position.x, player.transform.position.y + 15);
            Instantiate(meteorPrefab, spawnPos, Quaternion.Euler(0, 0, 44.18f));
        }
    }


}
