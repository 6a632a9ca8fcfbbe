/*
 * Keeps one persistent instance that finds the Move, Jump and Roll actions in the Player map of an
 * input action asset and mirrors their state in public fields. Performed and canceled callbacks
 * write moveInput, jumpInput and rollInput, while OnEnable and OnDisable switch the actions on and
 * off with the component. Other scripts read either the fields or the actions themselves, as
 * CharacterController reads moveAction and rollInput.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake; any later copy destroys its own object.
    /// </summary>
    public static InputManager Instance;
    [SerializeField] private InputActionAsset inputActionAsset;


    public InputAction moveAction;
    public InputAction jumpAction;
    public InputAction rollAction;



    public Vector2 moveInput;
    public bool jumpInput;
    public bool rollInput;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Survives scene loads, so each scene reuses the same actions and callbacks.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroy is deferred, so the duplicate's Awake still finishes, but only the kept
            // instance subscribes to the action asset.
            Destroy(gameObject);
        }


        // Looked up in Awake, which Unity runs before OnEnable, so the actions exist when they are
        // enabled.
        moveAction = inputActionAsset.FindActionMap("Player").FindAction("Move");
        jumpAction = inputActionAsset.FindActionMap("Player").FindAction("Jump");
        rollAction = inputActionAsset.FindActionMap("Player").FindAction("Roll");

        if (Instance == this) RegisterInputActions();
    }


    void RegisterInputActions()
    {
        // Each field holds the value from the last event, and canceled resets it, e.g. releasing
        // the stick sets moveInput back to zero.
        moveAction.performed += context => moveInput = context.ReadValue<Vector2>();
        moveAction.canceled += context => moveInput = Vector2.zero;

        jumpAction.performed += context => jumpInput = true;
        jumpAction.canceled += context => jumpInput = false;

        // rollInput stays true while the button is held, so holding it rolls again as soon as the
        // cooldown ends.
        rollAction.performed += context => rollInput = true;
        rollAction.canceled += context => rollInput = false;

    }
    void OnEnable()
    {
        moveAction.Enable();
        jumpAction.Enable();
        rollAction.Enable();

    }

    void OnDisable()
    {
        // A destroyed duplicate shares these actions with the kept instance, so it leaves them enabled.
        if (Instance != this) return;
        moveAction.Disable();
        jumpAction.Disable();
        rollAction.Disable();
    }



}
