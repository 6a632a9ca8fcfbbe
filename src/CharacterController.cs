/*
 * Moves a 2D player from the Move input and performs timed dash rolls with a cooldown. Update
 * reads input and advances the roll and cooldown timers; FixedUpdate then sets the body's
 * velocity, from the roll direction while rolling and from the walk direction otherwise. The
 * Animator parameters Horizontal, Vertical, isWalking and isRolling follow that state.
 * InputManager.Instance is read in Start, so that object must already have run Awake.
 */
using System;
using UnityEngine;

using UnityEngine.InputSystem;

public class CharacterController : MonoBehaviour
{
    private InputManager inputManager;
    private Animator animator;
    private Rigidbody2D rb;
    [SerializeField] private float walkSpeed;
    [SerializeField] private float rollSpeed;
    private Vector2 walkDirection;
    private Vector2 rollDir;
    private bool isRolling;
    private float rollTimer = 0f;
    /// <summary>
    /// A roll lasts about rollLength seconds; after it, rollCooldown seconds must pass before the
    /// next one.
    /// </summary>
    private float rollLength = 0.3f;
    private float rollCDCounter = 0f;
    private float rollCooldown = 0.5f;
    private bool isCooldownActive = false;






    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        inputManager = InputManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        walkDirection = inputManager.moveAction.ReadValue<Vector2>();
        walkDirection.Normalize();


        animator.SetFloat("Horizontal", walkDirection.x);
        animator.SetFloat("Vertical", walkDirection.y);


        // rollTimer is zero only when no roll is running, so holding roll cannot restart a roll in
        // progress.
        if (rollTimer == 0 && inputManager.rollInput && !isCooldownActive)
        {
            // With no direction held the roll direction is zero, so the roll keeps the player in
            // place.
            rollDir = walkDirection.normalized;
            isRolling = true;
            animator.SetBool("isRolling", true);
        }

        if (isCooldownActive)
        {

            rollCDCounter += Time.deltaTime;

        }
        // Example: the counter must pass 0.5 seconds after a roll ends before isCooldownActive
        // clears.
        if (rollCDCounter > rollCooldown)
        {
            rollCDCounter = 0;
            isCooldownActive = false;
        }

        if (isRolling && !isCooldownActive)
        {
            rollTimer += Time.deltaTime;
        }


        // Ending a roll resets its timer and starts the cooldown, giving about 0.3 seconds of roll
        // then 0.5 seconds of wait.
        if (rollTimer >= rollLength)
        {
            isRolling = false;
            rollTimer = 0f;
            animator.SetBool("isRolling", false);
            isCooldownActive = true;
        }




    }
    void FixedUpdate()
    {
        if (isRolling)
        {
            handleRoll();
        }
        else
        {
            // handleIdle runs first so a stopped player clears isWalking, since handleWalk only
            // ever sets it to true.
            handleIdle();
            handleWalk();
        }
    }



    private void handleIdle()
    {
        if (walkDirection == Vector2.zero)
        {
            animator.SetBool("isWalking", false);
            animator.SetBool("isRolling", false);
        }
    }

    private void handleRoll()
    {   
            rb.velocity = rollDir * rollSpeed;
    }


    private void handleWalk()
    {
        if (walkDirection.x != 0 || walkDirection.y != 0)
        {

            animator.SetBool("isWalking", true);
        }
        // Applied even for zero input, so releasing the keys stops the body.
        rb.velocity = walkDirection * walkSpeed;

    }
}
