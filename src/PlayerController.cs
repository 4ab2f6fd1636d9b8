/*
 * Moves the Player with the horizontal axis while grounded, and charges a jump while Space or
 * keypad Enter is held, releasing it as an upward impulse on key-up. In the air, horizontal travel
 * follows direction at jumpSpeed, which wall hits flip and halve. Grounding comes from a
 * ground-tagged trigger, which also parents the Player to it, and from two-contact collisions.
 * While inside that trigger, isBlocking stops SetOnGround from clearing onGround. Touching the
 * throne ends all movement half a second later.
 */
using UnityEngine;
using TMPro;


public class PlayerController : MonoBehaviour
{
 
    public float horizontalInput;
    public float jumpPower;
    /// <summary>
    /// Charging stops once jumpPower reaches 8; one step of 0.15 may leave it slightly above that.
    /// </summary>
    private float limitPower = 8;
    private float speed = 2.8f;
    private float boundLimit = 9.3f;
    private float jumpPowerPart = 0.15f;
    /// <summary>
    /// A downward speed smaller than 0.4 still counts as resting, so tiny dips do not drop the
    /// Player off the ground.
    /// </summary>
    private float velocity_offset = -0.4f;
    private float min_y_velocity = -9f;
   
    public bool onGround;
    public bool isBlocking;
    public float direction; // -1 is left, 1 is right
    public Transform parent;
    public TMP_Text jumpPowerText;
    public TMP_Text fpsText;
    public bool debug {get; set; }
    private float deltaTime;
    public bool isUserInput;
    /// <summary>
    /// Airborne horizontal speed; it is reset to speed on landing and halved by each bounce.
    /// </summary>
    private float jumpSpeed; 
    private Rigidbody2D playerRB;
    private Animator playerAnim;
    private bool is_end;

    void Start()
    {
        isBlocking = false;
        jumpSpeed = speed;
        playerRB = gameObject.GetComponent<Rigidbody2D>();
        playerAnim = gameObject.GetComponent<Animator>();
        parent = GameObject.Find("level_0").transform;
    }

    void FixedUpdate()
    {
        if (is_end) {
            return;
        }
        horizontalInput = Input.GetAxis("Horizontal");

        if (onGround && !Input.GetKey(KeyCode.Space) && !Input.GetKey(KeyCode.KeypadEnter))
        {
            // direction takes the raw axis value, which may be fractional; in the air,
            // correctDirection snaps it to -1 or 1.
            direction = horizontalInput;
            transform.Translate(Vector2.right * Time.deltaTime * horizontalInput * speed);
            if (horizontalInput != 0) {
                isUserInput = true;
                playerAnim.SetBool("running", true);
            } else {
               isUserInput = false;
            }
        }
        if (!onGround || horizontalInput ==  0) {
            playerAnim.SetBool("running", false);
        }
        if (!onGround)
        {
            correctDirection(direction);
            transform.Translate(Vector2.right * Time.deltaTime * direction * jumpSpeed);
            playerAnim.SetBool("charging", false);
        }
        playerAnim.SetBool("on_ground", onGround);
        playerSpriteDirection(horizontalInput, transform.localScale.x, transform.localScale.y);
 
        out_of_bounds_check();
    }

    void Update()
    {
        if (debug) {
            // Exponential moving average of frame time with weight 0.1, so the shown FPS changes
            // smoothly.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
            float fps = 1.0f / deltaTime;
            fpsText.text = Mathf.Ceil(fps).ToString();
        }
        if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.KeypadEnter))
        {
            isUserInput = true;
            // The charge grows only while grounded; at 0.15 per frame it passes the cap after 54
            // frames (7.95 then 8.1).
            if (jumpPower < limitPower && onGround) {
                jumpPower += jumpPowerPart;
                if (debug) {
                    jumpPowerText.text = jumpPower.ToString();
                }
            }
            playerAnim.SetBool("running", false);
            if (onGround && !playerAnim.GetBool("charging")) {
                playerAnim.SetBool("charging", true);
            }  
        }
        if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter))
        {
            if (onGround) {
                // A partial tilt on release becomes a full -1 or 1 for the jump; with no input it
                // stays 0 and the jump goes straight up.
                correctHorizontalInput(horizontalInput);
                playerRB.AddForce(Vector2.up * jumpPower, ForceMode2D.Impulse);
                jumpPower = 0;
                if (debug) {
                    jumpPowerText.text = "0";
                }
                direction = horizontalInput;
                playerAnim.SetBool("running", false);
                playerAnim.SetBool("charging", false);
                playerAnim.SetBool("jumping_up", true);
            }
        }
        // animation
        if (playerRB.velocity.y < 0) {
            // clamping y
            if (playerRB.velocity.y < min_y_velocity) {
                playerRB.velocity = new Vector2(playerRB.velocity.x, min_y_velocity);
            }
            // Only a fall faster than 0.4 units per second counts as leaving the ground, and the
            // call still does nothing while isBlocking is set.
            if (playerRB.velocity.y < velocity_offset) {
                SetOnGround(false, isBlocking);
            }
            playerAnim.SetBool("jumping_up", false);
            playerAnim.SetBool("jumping_down", true);
        }
        if (onGround) {
            playerAnim.SetBool("jumping_down", false);
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.contacts.Length < 2) {
            return;
        }
        Vector2 p1 = collision.contacts[0].point;
        Vector2 p2 = collision.contacts[1].point;
        // on land on platform
        if (p1.y == p2.y && p1.y < transform.position.y) {
            SetOnGround(true, isBlocking);
            jumpSpeed = speed;
            return;
        }
        // on land side
        if (p1.y < transform.position.y && (p1.x - transform.position.x) * direction > 0) {
            // A contact below the centre at differing heights, ahead of the player, is a side hit
            // while sliding on a corner, so it bounces like a wall once.
            direction *= -1;
            jumpSpeed /= 2;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        
        // Keeps onGround only when leaving a collider while sinking slower than 0.4 units per
        // second; rising, standing still or falling faster clears it unless isBlocking is set.
        if (!(playerRB.velocity.y < 0 && playerRB.velocity.y > velocity_offset))
        {
            SetOnGround(false, isBlocking);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "throne") {
            // Ending sets is_end, after which FixedUpdate skips all movement while Update keeps
            // running.
            Invoke("Ending", 0.5f);
        }
        if (ricochetConfirm(collision.contacts)) {
            direction *= -1;
            jumpSpeed /= 2;
        }
    }

    public static void ClearLogConsole() {
    }

    private bool ricochetConfirm(ContactPoint2D[] contacts)
    {
        // A ricochet needs the Player airborne and two contacts sharing one x, meaning a vertical
        // surface.
        if (onGround || contacts.Length < 2) {
            return false;
        }
        Vector2 p1 = contacts[0].point;
        Vector2 p2 = contacts[1].point;
        // horizontal ricochet condition
        if (p1.x != p2.x) {
            return false;
        }
        // left point has a bigger x coord, but should be less
        if ((direction >= 0 && p1.x <= playerRB.position.x) || (direction <= 0 && p1.x >= playerRB.position.x)) {
            return false;
        }

        return true;
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // parent follows every trigger touched, but the Player is attached only under
        // ground-tagged ones.
        parent = collision.transform;
        if (collision.gameObject.CompareTag("ground"))
        {
            transform.SetParent(parent);
            SetOnGround(true, isBlocking);
            isBlocking = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("ground"))
        {
            // Lowers isBlocking first so the following call can clear onGround and detach the
            // Player.
            isBlocking = false;
            SetOnGround(false, isBlocking);
        }
    }

    private void playerSpriteDirection(float horizontalInput, float x, float y) {
        // Flips the sprite only when input opposes the current facing; no input keeps the last
        // facing.
        if (horizontalInput < 0 && x > 0) {
            transform.localScale = new Vector2(-x, y);
        } 
        if (horizontalInput > 0 && x < 0) {
            transform.localScale = new Vector2(-x, y);
        }
    }

    private void out_of_bounds_check() {
        if (transform.position.x > boundLimit) {
            transform.position = new Vector3(boundLimit, transform.position.y, transform.position.z);
        }
        if (transform.position.x < -boundLimit) {
            transform.position = new Vector3(-boundLimit, transform.position.y, transform.position.z);
        }
    }

    private void correctHorizontalInput(float input) {
        if (input < 0) {
            horizontalInput = -1;
            return;
        }
        if (input > 0) {
            horizontalInput = 1;
            return;
        }
    }
    
    private void correctDirection(float input) {
        if (input < 0) {
            direction = -1;
            return;
        }
        if (input > 0) {
            direction = 1;
            return;
        }
    }

    private void SetOnGround(bool onGround, bool isBlocking) {
        // While isBlocking is set every call is ignored, so onGround stays true inside a ground
        // trigger.
        if (isBlocking) {
            return;
        }
        this.onGround = onGround;
        if (!onGround) {
            // Leaving the ground also detaches the Player from any platform it was parented to.
            transform.SetParent(null);
        }
    }

    private void Ending() {
       is_end = true; 
    }
}
