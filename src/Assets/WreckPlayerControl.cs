/*
 * Moves the attacking player from its input wrapper each physics step and fires ammo when the
 * attack action is performed. Each shot is created at the player's position and sent along the
 * last non-zero movement direction. Its speed is read from the prefab's AmmoControl, and fireRate
 * limits how often it can fire. Damage shows hp on a slider and ends the game at zero.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

[RequireComponent(typeof(Rigidbody2D))]
public class WreckPlayerControl : MonoBehaviour
{
    public float movementSpeed;
    public float fireRate;
    private float lastTimeFired;
    public GameObject AmmoPrefab;
    private PlayerInput playerInput;
    private WreckPlayerInput wreckPlayerInput;
    private Rigidbody2D playerRigidbody;
    private Vector2 lastLookDirection;
    private Animator playerAnimator;

    public int hp;
    public GameObject HitpointsBar;

    void Awake()
    {
        playerRigidbody = GetComponent<Rigidbody2D>();
        playerAnimator = transform.GetComponentInChildren<Animator>();
        wreckPlayerInput = new WreckPlayerInput();
        wreckPlayerInput.WreckPlayer.Enable();
        wreckPlayerInput.WreckPlayer.Attack.performed += Attack;
    }

    public void Attack(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            // A press that comes sooner than fireRate seconds after the last shot is dropped, not
            // queued.
            if (Time.timeSinceLevelLoad > lastTimeFired + fireRate)
            {
                GameObject obj = Instantiate(AmmoPrefab, transform.position, Quaternion.identity);
                float ammoSpeed = obj.GetComponent<AmmoControl>().speed;
                // Normalizing keeps the shot speed equal to ammoSpeed whatever the stick
                // magnitude; lastLookDirection starts as up, so a shot fired before any movement
                // goes upward.
                obj.GetComponent<Rigidbody2D>().velocity = lastLookDirection.normalized * ammoSpeed;
                lastTimeFired = Time.timeSinceLevelLoad;
            }
        }
    }

    void OnDestroy()
    {
        wreckPlayerInput.WreckPlayer.Disable();
    }

    void Start()
    {
        lastLookDirection = Vector2.up;
        HitpointsBar = GameObject.Find("Wreck Player HP");
    }

    // Update is called once per frame
    void Update()
    {
        HitpointsBar.transform.position = (Vector2)transform.position + Vector2.up;
    }

    public void Damage()
    {
        hp = hp - 1;
        HitpointsBar.GetComponent<Slider>().value = hp;

        if (hp <= 0)
        {
            GameManager.Instance.EndGame();
        }
    }

    void FixedUpdate()
    {
        Vector2 MoveVector = wreckPlayerInput.WreckPlayer.Move.ReadValue<Vector2>();

        // Unlike the repair player, this player keeps moving while attacking.
        playerRigidbody.velocity = MoveVector.normalized * movementSpeed;

        if (MoveVector != Vector2.zero)
        {
            lastLookDirection = MoveVector;
        }

        playerAnimator.SetInteger("x", Mathf.RoundToInt(MoveVector.x));
        playerAnimator.SetInteger("y", Mathf.RoundToInt(MoveVector.y));
    }
}
