using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum Direction { Right, Left,  };

public class PlayerControl : MonoBehaviour
{

    /// <summary>
    /// Static flags let SpeechHandler drive the player the same way the keyboard does; they are
    /// consumed here.
    /// </summary>
    public static Direction playerDirection = Direction.Right;
    public static float moveSpeed = 3f;
    public static float jumpForce = 400f;

    public static bool moving = false;
    public static bool jumping = false;
    public static bool shoot = false;

    private Rigidbody2D rb;

    public GameObject bullet;

    public Slider healthSlider;  // health bar

    private float health = 10f; // default health

    private bool canMove = true;
    private float reloadTime = 1f;   // cooldown between shots

    // For jumping
    public static float distanceToGround; // distance to ground, used to determine whether character is mid-air.
    
    // For shooting
    private float nextShot; // time when the next shot is allowed
    
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        healthSlider.maxValue = health;  // sets the max

        healthSlider.value = health; // sets the current over time
    }
    
    void Update()
    {
        HandlePlayerMovement();
        HandleManualInput();
        HandleRaycast();

        healthSlider.value = health;
    }

    // This method is used by Speech Control and typical keyboard control.
    private void HandlePlayerMovement()
    {
        // We are setting the player movement using Vector2, and -1f or 1 indicates that 
        // player should goes to right side or not.
        Vector2 direction = new Vector2((playerDirection == Direction.Right) ? (1f) : (-1f), 0f);

        // canMove is false during knockback, so input cannot overwrite the pushed velocity.
        if (moving && canMove)
        {

            // If there is not running sound, then play it in the loop.
            if (soundmanager.audioSrc.clip == null || !soundmanager.audioSrc.clip.name.Equals("run"))
            {
                if (!soundmanager.audioSrc.isPlaying)
                {
                    soundmanager.playsound("run");
                }
            }

            // If the running sound has finished, play it again.
            if (soundmanager.audioSrc.clip.name.Equals("run") && !soundmanager.audioSrc.isPlaying) {

                // Restarts the run clip whenever the source falls silent while moving.
                soundmanager.playsound("run");
            }


            //  Player's character move depends on the player's direction and on the move
            //  Speed (3)
            rb.velocity = new Vector2(direction.x * moveSpeed, rb.velocity.y);
        }

        // When player is jumping play the sound and set jumping to false
        if (jumping)
        {
            soundmanager.playsound("jump");

            // Cleared before the force is added, so each request applies the jump once.
            jumping = false;

            // By adding a force player jumps.
            rb.AddForce(Vector2.up * jumpForce);
        }
        
        // Cooldown for shooting.
        if (shoot && Time.time > nextShot)
        {
            // Sets new time for cooldown.
            nextShot = Time.time + reloadTime;
            soundmanager.playsound("hit");
            // shoot stays set during the cooldown, so a press while reloading fires when it ends;
            // bullets spawn 1 unit ahead on the right, 1.5 on the left.
            shoot = false;

            // Spawns the bullet that fits the direction.
            Instantiate(bullet, new Vector2(transform.localPosition.x + ((playerDirection == Direction.Right) ? (1f) : (-1.5f)), transform.localPosition.y), default);
        }

        // Here is flipping the player's sprite to the proper side of its direction.
        if (playerDirection == Direction.Right)
        {
            transform.localScale = new Vector2(1f, 1f);
        }
        else
        {
            transform.localScale = new Vector2(-1f, 1f);
        }
    }

    /*
     * This method is used for typical Keyboard input player's movement control.
     */
    private void HandleManualInput()
    {
        // Jump
        if (!jumping && PlayerControl.distanceToGround <= 0f && Input.GetKeyDown(KeyCode.W))
        {
            // Keyboard jump uses the same grounded test as the voice jump command.
            jumping = true;
        }

        if (Input.GetKey(KeyCode.D))
        {
            playerDirection = Direction.Right;
            moving = true;
        }

        if (Input.GetKey(KeyCode.A))
        {
            playerDirection = Direction.Left;
            moving = true;
        }

        // Stops only on the frame a key is released while neither is held, so releasing one of two
        // held keys keeps walking.
        if (!(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.A)) && (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.A))) moving = false;

        if (Input.GetKeyDown(KeyCode.Space))
        {
            shoot = true;
        }
    }

    /*
     * This method represents player taking damage and when health hits zero
     * the game over scene is loaded.
     */
    private void TakeDamage(int amount)
    {
        health -= amount;
        if (health <= 0)
        {
            // Loaded by name, so a scene called "game over" must be in the build.
            SceneManager.LoadScene("game over");
        }
    }

    /*
     * This method pushes the player away in the given direction.
     */
    private void DamageEffect(int xDir)
    {
        // disables movement
        canMove = false;
        float force = 250f;
        // xDir is 1 or -1, pointing away from the mace, so the push is (±250, 125) before mass is
        // applied.
        rb.AddForce(new Vector2(xDir, 0.5f) * force);

        if (IsInvoking("AllowMovement"))// Cancel existing :(
        {
            // A second hit restarts the one-second lockout instead of ending it early.
            CancelInvoke("AllowMovement");
        }
        // Enables movement back again after this amount of seconds/
        Invoke("AllowMovement", 1);
    }

    /*
     * This method is making player moving.
     */
    private void AllowMovement()
    {
        canMove = true;
    }

    /*
     * This method sends a raycast downwards from just below the player.
     */
    private void HandleRaycast()
    {
        RaycastHit2D hitGround = Physics2D.Raycast(new Vector2(GameObject.Find("Player").transform.localPosition.x, GameObject.Find("Player").transform.localPosition.y - 1f), Vector2.down);
        // Grounded means the ray starting 1 unit below the player hits at zero distance; a miss
        // gives infinity.
        distanceToGround = hitGround.collider ? hitGround.distance : Mathf.Infinity;
    }

    /*
     * This method takes collision with a mace => decreasing health.
     * or 
     * When player hits the chest loads the next scene.
     * or
     * When player hits the leave object the game quits.
     */
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name.ToLower().Contains("mace"))
        {
            TakeDamage(1);
            // Every object with "mace" in its name costs 1 health, but only ones with
            // EnemyMaceLive push the player back.
            if (collision.gameObject.GetComponent<EnemyMaceLive>() != null)
            {
                DamageEffect((int)Mathf.Sign(transform.position.x - collision.transform.position.x));
            }
        }

        if(collision.gameObject.name.ToLower().Contains("chest"))
        {
            // Any chest outside a scene whose name contains "tutorial" leads to level 2.
            if(SceneManager.GetActiveScene().name.ToLower().Contains("tutorial"))
            {
                SceneManager.LoadScene("level 1");
            } else
            {
                SceneManager.LoadScene("level 2");
            }
        }

        if(collision.gameObject.name.Equals("LeaveGameObject"))
        {
            // Player exits the game.
            Application.Quit();
        }
    }
}
