/*
 * Runs one flamethrower's warm-up and firing cycle and kills the player on contact while it fires.
 * Once activated, Update counts time, switches to firing after 1.2 seconds and, for a timed
 * activation, shuts off after 4.2 seconds, which leaves 3 seconds of fire. makeInActive resets the
 * flags and the timer so a new cycle can start.
 */
using UnityEngine;

public class FlameThrowerController : MonoBehaviour
{
    private Animator animator;
    private bool flameThrowerMode;
    private bool isFiring;
    private bool makeActiveFor3Second;
    private float flameThrowerUpTime = 1.2f;
    private float flameThrowerTimer = 0f;





    // Start is called before the first frame update
    void Start()
    {

    }
    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (flameThrowerMode)
        {
            animator.SetBool("isActive", true);
            flameThrowerTimer += Time.deltaTime;

        }
        if (flameThrowerTimer > flameThrowerUpTime)
        {
            isFiring = true;
            animator.SetBool("isFire", true);
        }
        // Activations through makeActive alone never meet this, so they fire until makeInActive is
        // called.
        if (makeActiveFor3Second && flameThrowerTimer > 4.2f)
        {
            makeInActive();
        }




    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only entry into the trigger is checked here, not a player who stays inside.
        if (collision.gameObject.CompareTag("Player") && isFiring)
        {
            SceneController.Instance.handleOnDeathLogic();
        }
    }

    public void makeActive()
    {
        flameThrowerMode = true;
    }

    /// <summary>
    /// Calling this again while active leaves the timer running rather than restarting it.
    /// </summary>
    public void makeActive3Second()
    {
        makeActiveFor3Second = true;
        makeActive();
    }

    public void makeInActive()
    {
        animator.SetBool("isFire", false);
        animator.SetBool("isActive", false);
        flameThrowerMode = false;
        flameThrowerTimer = 0f;
        isFiring = false;
        makeActiveFor3Second = false;
    }
}
