/*
 * Drives the repair player. In each physics step, movement input sets the rigidbody velocity,
 * unless the fix action is held; then the body is stopped. While the action is held, Update casts
 * a one-unit ray along the last movement direction and repairs the first wall it hits, at most
 * once per fireRate seconds. The Fix callback sets holdFixButton, and both loops read it to switch
 * between moving and repairing.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

[RequireComponent(typeof(Rigidbody2D))]
public class FixPlayer : MonoBehaviour
{
    public float movementSpeed;
    public float fireRate;
    /// <summary>
    /// Level-load time of the last successful repair; a miss or a non-wall hit leaves it unchanged,
    /// so the next frame tries again.
    /// </summary>
    private float lastTimeFired;
    private PlayerInput playerInput;
    private FixPlayerInput fixPlayerInput;
    public bool holdFixButton;
    private Rigidbody2D playerRigidbody;
    /// <summary>
    /// Last non-zero move input, kept while standing still so the repair ray still has a direction;
    /// Start seeds it as up.
    /// </summary>
    private Vector2 lastLookDirection;
    private Animator playerAnimator;

    public ParticleSystem[] RepairParticles;

    public int hp;
    public GameObject HitpointsBar;

    void Awake()
    {
        playerRigidbody = GetComponent<Rigidbody2D>();
        playerAnimator = transform.GetComponentInChildren<Animator>();
        fixPlayerInput = new FixPlayerInput();
        fixPlayerInput.FixPlayer.Enable();
        fixPlayerInput.FixPlayer.Fix.performed += Fix;
        fixPlayerInput.FixPlayer.Fix.canceled += Fix;
    }

    void PlayParticles()
    {
        for (int i = 0; i < RepairParticles.Length; i++)
        {
            RepairParticles[i].Play();
        }
    }

    void StopParticles()
    {
        for (int i = 0; i < RepairParticles.Length; i++)
        {
            RepairParticles[i].Stop();
        }
    }

    void AssignParticlesOrigin(Vector2 position)
    {
        for (int i = 0; i < RepairParticles.Length; i++)
        {
            RepairParticles[i].transform.position = position;
        }
    }

    void Update()
    {
        if (holdFixButton)
        {
            PlayParticles();

            // With fireRate 0.5 and a repair at 3.0 s, the next repair is possible only once
            // timeSinceLevelLoad exceeds 3.5 s.
            if (Time.timeSinceLevelLoad > lastTimeFired + fireRate)
            {
                RaycastHit2D hit = Physics2D.Raycast(transform.position, lastLookDirection, 1f);
                Debug.DrawRay(transform.position, lastLookDirection, Color.red);

                if (hit.collider != null)
                {
                    if (hit.collider.CompareTag("Wall"))
                    {
                        AssignParticlesOrigin(hit.point);
                        hit.collider.GetComponent<BasicWall>().RepairWall();
                        lastTimeFired = Time.timeSinceLevelLoad;
                    }
                }
            }
        }
        else
        {
            StopParticles();
        }

        // Keeps the HP bar one unit above the player every frame, in both states.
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

    public void Fix(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            holdFixButton = true;
        }

        if (context.canceled)
        {
            holdFixButton = false;
        }
    }

    void OnDestroy()
    {
        fixPlayerInput.FixPlayer.Disable();
    }

    void Start()
    {
        lastLookDirection = Vector2.up;
        StopParticles();
        holdFixButton = false;
        HitpointsBar = GameObject.Find("Fix Player HP");
    }

    void FixedUpdate()
    {
        if (!holdFixButton)
        {
            Vector2 MoveVector = fixPlayerInput.FixPlayer.Move.ReadValue<Vector2>();

            // Normalizing makes diagonal input no faster than straight input; the rounding below
            // gives the animator whole-number directions.
            playerRigidbody.velocity = MoveVector.normalized * movementSpeed;

            if (MoveVector != Vector2.zero)
            {
                lastLookDirection = MoveVector;
            }

            playerAnimator.SetInteger("x", Mathf.RoundToInt(MoveVector.x));
            playerAnimator.SetInteger("y", Mathf.RoundToInt(MoveVector.y));
        }
        else
        {
            playerRigidbody.velocity = Vector2.zero;
        }
    }
}
