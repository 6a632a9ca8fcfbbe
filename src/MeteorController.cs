/*
 * Moves one meteor in a straight line toward a point 16 units below where it spawns, places an
 * unlemPrefab marker at that point, and kills the player on contact. Touching an object tagged
 * meteor stops it, removes the marker and destroys the meteor 2 seconds later.
 */
using UnityEngine;


public class MeteorController : MonoBehaviour
{
    private Vector3 destination;

    private Vector3 moveDirection;
    [SerializeField] private float meteorSpeedMin;
    [SerializeField] private float meteorSpeedMax;
    private float meteorSpeed;
    [SerializeField] private GameObject unlemPrefab;
    private GameObject unlem;

    public bool isLanded = false;
    private float afterLandingTimer = 0f;

    // Start is called before the first frame update
    void Start()
    {
        // Fixed in Start from the spawn point, e.g. a meteor spawned at y 15 aims at y -1.
        destination = new Vector3(this.transform.position.x, this.transform.position.y - 16f, 0f);
        
        // Each meteor gets its own speed between the two inspector values.
        meteorSpeed = UnityEngine.Random.Range(meteorSpeedMin, meteorSpeedMax);
        unlem = Instantiate(unlemPrefab, destination, Quaternion.identity);
        // The direction is normalized, so speed alone sets how fast it travels; it keeps moving
        // past destination until a landing trigger stops it.
        moveDirection = (destination - this.transform.position).normalized;
    }

    // Update is called once per frame
    void Update()
    {
        if (isLanded)
        {
            // After landing it still kills on contact for 2 seconds, since OnTriggerEnter2D does
            // not check isLanded.
            afterLandingTimer += Time.deltaTime;
            if (afterLandingTimer > 2.0f)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            this.transform.position += moveDirection * meteorSpeed * Time.deltaTime;
        }

    }
    /// <summary>
    /// Unity creates components itself, so nothing calls this constructor with an argument.
    /// </summary>
    public MeteorController(Vector3 destination)
    {
        this.destination = destination;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            SceneController.Instance.handleOnDeathLogic();
        }
        // Landing comes only from touching a collider tagged meteor, not from reaching
        // destination.
        if (collision.gameObject.CompareTag("meteor"))
        {
            isLanded = true;
            Destroy(unlem.gameObject);

        }
    }
}
