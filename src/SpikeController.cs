/*
 * Turns a spike tile into a trap that arms when the player first steps on it and kills them once
 * it has been up long enough. Entering arms it; Update counts time and, after 4.23 seconds, resets
 * the timer, flag and animation so the next entry arms it again.
 */
using UnityEngine;

public class SpikeController : MonoBehaviour
{
    private Animator animator;
    private bool spikeMode = false;
    /// <summary>
    /// spikeUpTime plus spikeActiveTime sets the 4.23-second cycle; the kill checks use their own
    /// 1.2-second threshold.
    /// </summary>
    private float spikeUpTime = 1.23f;
    private float spikeActiveTime = 3f;
    private float spikeTimer = 0f;
    void Awake()
    {
        animator = GetComponent<Animator>();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (spikeMode)
        {
            spikeTimer += Time.deltaTime;
        }
          
        if(spikeTimer >= (spikeUpTime + spikeActiveTime))
        {
            spikeTimer = 0f;
            spikeMode = false;
            animator.SetBool("isActive", false);
        }

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (!spikeMode)
            {
                startSpike();
            }
            else if (spikeMode && spikeTimer >= 1.2f)
            {
                SceneController.Instance.handleOnDeathLogic();
            }
        }

    }
    /// <summary>
    /// Covers a player who armed the spike and stayed on it, since the enter event fires only once.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player") )
        {
            if (spikeMode && spikeTimer >= 1.2f)
            {
                SceneController.Instance.handleOnDeathLogic();
            }
        }

    }
    private void startSpike()
    {
        spikeMode = true;
        animator.SetBool("isActive", true);
    }
}
