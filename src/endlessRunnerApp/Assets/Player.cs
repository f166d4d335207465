/*
 * Runs an endless side-scroller: each frame the player body is pushed right at a fixed speed, and
 * it jumps on a click only when a ground probe touches the ground layer. While play is active the
 * score rises every 60 frames, and turf blocks are placed one unit at a time ahead of the player,
 * with random gaps. Touching an object tagged Enemy ends the run. On Android it then reports
 * scores to static Java data. It shows a game-over menu and rebuilds the starting row, and Play
 * Again resumes only while running points remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public Rigidbody2D rb;
    public Transform groundCheck;
    public float groundCheckRadius;
    public LayerMask whatIsGround;

    private System.Random r = new System.Random();
    private bool gamePlaying = true;
    private GameObject lava;
    private bool onGround;
    /// <summary>
    /// Every turf object spawned here is queued so TearDown can destroy them all when the game
    /// ends.
    /// </summary>
    private Queue<GameObject> liveTurf = new Queue<GameObject>();
    private Vector3 lastBlockLoc;
    private GameObject checkBlock;
    /// <summary>
    /// Counts positions skipped in a row; once it reaches MAX_MOVES_TILL_BLOCK a block is forced,
    /// so a gap is never wider than three units.
    /// </summary>
    private int movesSinceBlock;
    private const int MAX_MOVES_TILL_BLOCK = 3;

    private int score;
    private Text scoreTxt;

    private const int FRAME_TIL_SCORE = 60;
    /// <summary>
    /// Counted per Update call, so scoring speed depends on frame rate rather than elapsed seconds.
    /// </summary>
    private int frames = 0;

    private GameObject gameOverMenu;
    private GameObject playAgainObj;
    private GameObject quitObj;
    private GameObject inGameData;

    private int highScore;
    private int runningPoints;

    private Text finalScoreTxt;
    private Text runningPointsTxt;
    
    // Start is called before the first frame update
    void Start()
    {
        lava = GameObject.Find("Lava");
        checkBlock = GameObject.Find("NextBlockCheck");

        GameObject scoreObj = GameObject.Find("Score");
        GameObject finalScoreObj = GameObject.Find("FinalScore");
        GameObject rpLeftObj = GameObject.Find("RunningPointsLeft");
        gameOverMenu = GameObject.Find("GameOverMenu");
        playAgainObj = GameObject.Find("PlayAgain");
        quitObj = GameObject.Find("Quit");
        inGameData = GameObject.Find("InGameData");
        runningPointsTxt = rpLeftObj.GetComponent<Text>();
        scoreTxt = scoreObj.GetComponent<Text>();
        finalScoreTxt = finalScoreObj.GetComponent<Text>();

        // On Android the high score and running points come from static fields of a Java class;
        // elsewhere running points start at 3.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.example.endlessrunnerapp.game.UserData");
            highScore = jc.GetStatic<int>("highScore");
            runningPoints = jc.GetStatic<int>("runningPoints");

        }
        else
        {
            runningPoints = 3;
        }
        rb = GetComponent<Rigidbody2D>();
        playAgainObj.GetComponent<Button>().onClick.AddListener(RestartGame);
        quitObj.GetComponent<Button>().onClick.AddListener(QuitGame);
        Setup();
        gameOverMenu.SetActive(false);
        gamePlaying = true;
        inGameData.SetActive(true);
        // Starting the first run spends a point, so the default of 3 leaves two restarts.
        runningPoints--;
    }

    void QuitGame()
    {
        Application.Quit();
    }

    void RestartGame()
    {
        // With no points left, the menu stays up and the button does nothing. Setup already ran at
        // game over, so a restart only hides the menu and resumes play.
        if (runningPoints > 0)
        {
            runningPoints--;
            gameOverMenu.SetActive(false);
            gamePlaying = true;
            inGameData.SetActive(true);
        }
    }

    // Resets score and player position and generates the starting row of turf
    void Setup()
    {
        this.score = 0;
        this.scoreTxt.text = "Score: " + this.score;
        rb.transform.position = new Vector2(0, 1);
        this.lastBlockLoc = new Vector3(8.5f, -0.5f);
        // Twelve blocks cover x = -3.5 through 7.5, one unit apart.
        for (int i = 0; i <= 11; i++)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Turf"));
            obj.transform.position = new Vector2(-3.5f + i, -0.5f);
            this.liveTurf.Enqueue(obj);
        }
        lava.transform.position = new Vector2(rb.position.x, lava.transform.position.y);
    }

    void TearDown()
    {
        foreach (GameObject obj in this.liveTurf)
        {
            Destroy(obj);
        }
    }

    //Update is called once per frame
    void Update()
    {
        if (this.gamePlaying)
        {
            this.frames++;
            if (frames >= FRAME_TIL_SCORE)
            {
                frames = 0;
                score++;
                scoreTxt.text = "Score: " + score;
            }
            updateNextGroundBlock();
            // Player constantly moves right
            rb.velocity = new Vector2(3, rb.velocity.y);
            // Camera/lava constantly follows player
            lava.transform.position = new Vector2(rb.position.x, lava.transform.position.y);
            // Check if on ground, this prevents double jump
            onGround = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, whatIsGround);
            // If player is on ground and screen is clicked -> jump
            if (Input.GetMouseButtonDown(0) && onGround) 
            {
                // Sets only the vertical speed, so the player keeps its horizontal speed of 3.
                rb.velocity = new Vector2(rb.velocity.x, 5);
            }
        }
    }

    private void updateNextGroundBlock()
    {
        // Only generate a new block once player has passed the previous one
        if (this.checkBlock.transform.position.x > this.lastBlockLoc.x)
        {
            // Whether to generate a block or not
            if (movesSinceBlock >= MAX_MOVES_TILL_BLOCK || r.Next(0, 2) == 0)
            {
                GameObject obj = (GameObject)Instantiate(Resources.Load("Turf"));
                obj.transform.position = new Vector2(this.lastBlockLoc.x + 1, -0.5f);
                this.liveTurf.Enqueue(obj);
                movesSinceBlock = 0;
            }
            else
            {
                movesSinceBlock++;
            }
            // The position advances even when no block was placed, which is what turns a skipped
            // position into a gap.
            this.lastBlockLoc = new Vector2(this.lastBlockLoc.x + 1, -.5f);
        }
    }
    
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.example.endlessrunnerapp.game.UserData");
                // The high score is sent only when it is beaten, but running points are sent at
                // every game over so the spent point is kept.
                if (score > highScore) {
                    highScore = score;
                    jc.CallStatic("updateHighScore", score);
                }
                jc.CallStatic("updateRunningPoints", runningPoints);
            }

            gameOverMenu.SetActive(true);
            finalScoreTxt.text = "Final Score: " + score;
            runningPointsTxt.text = "Running Points Left: " + runningPoints;
            // The old turf is destroyed and a fresh start row is built before gamePlaying goes
            // false, so Update stops moving, scoring and spawning until RestartGame.
            TearDown();
            Setup();
            this.gamePlaying = false;
            inGameData.SetActive(false);
            
        }
    }
}
