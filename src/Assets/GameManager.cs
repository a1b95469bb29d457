/*
 * Runs the two-player match as a singleton. As players join through the input manager, it hides
 * the unused character in each joined object. When the second player arrives, it enables the
 * spawners found in Start. From then until EndGame it shows elapsed time on a label. EndGame is
 * called by either player's Damage; it disables both player scripts and the spawners and shows the
 * end text and replay button.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public bool gameOver = false;
    public bool gameStarted = false;
    public Text EndText;
    public float timer;
    public Text timeText;
    public GameObject JoinTextP1;
    public GameObject JoinTextP2;
    public GameObject JoinTextsPanel;
    public GameObject PlayAgainButton;

    public GameObject fixPlayerPrefab;
    public GameObject wreckPlayerPrefab;

    private PlayerInputManager playerInputManager;
    private FixPlayer fixPlayerControl;
    private WreckPlayerControl wreckPlayerControl;
    private Spawning[] spawningControls;
    private int playerJoined = 1;

    void Awake()
    {
        // The first instance becomes the shared one; a later GameManager destroys its own
        // GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            if (Instance != this)
            {
                Destroy(gameObject);
            }
        }
    }

    void DisplayTime(float timeToDisplay){
        // For 125.7 s this gives minutes 2 and seconds 5, shown as 02:05.
        float minutes = Mathf.FloorToInt(timeToDisplay / 60);
        float seconds = Mathf.FloorToInt(timeToDisplay % 60);

        timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public void EndGame(){
        gameOver = true;

        fixPlayerControl.enabled = false;
        wreckPlayerControl.enabled = false;

        foreach (Spawning spawn in spawningControls)
        {
            spawn.enabled = false;
        }

        EndText.gameObject.SetActive(true);
        PlayAgainButton.SetActive(true);
    }

    void StartGame()
    {
        gameStarted = true;

        foreach (Spawning spawn in spawningControls)
        {
            spawn.enabled = true;
        }

        JoinTextsPanel.SetActive(false);
    }

    public void OnPlayerJoined(PlayerInput playerInput)
    {
        // The first joined player keeps its Fix Player child and the second keeps Wreck Player;
        // EndGame uses both references found here.
        if (playerJoined == 1)
        {
            playerInput.transform.parent.Find("Wreck Player").gameObject.SetActive(false);
            fixPlayerControl = FindObjectOfType<FixPlayer>();
            
            playerJoined++;
            JoinTextP2.SetActive(true);
            JoinTextP1.SetActive(false);
        }
        else if (playerJoined == 2)
        {
            playerInput.transform.parent.Find("Fix Player").gameObject.SetActive(false);
            wreckPlayerControl = FindObjectOfType<WreckPlayerControl>();
            
            StartGame();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The spawners stay disabled until the second player joins.
        spawningControls = FindObjectsOfType<Spawning>();

        foreach (Spawning spawn in spawningControls)
        {
            spawn.enabled = false;
        }

        EndText.gameObject.SetActive(false);

        playerInputManager = GetComponent<PlayerInputManager>();

        JoinTextP2.SetActive(false);
        PlayAgainButton.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The timer advances only between StartGame and EndGame.
        if (!gameOver && gameStarted)
        {
            timer += Time.deltaTime;
            DisplayTime(timer);
        }
    }
}
