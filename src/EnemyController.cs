/*
 * Drives the enemy through three phases. It idles on a loop of random run, stay and turn steps
 * from WaitingScenarios, runs to a point after SetStarting, then plays the scripted
 * GoToPlayScenario of runs, stops, turns and jumps. A last_point trigger sets is_reaching_point,
 * which ends each GoTo run. Events from the throne and the last bound either freeze the enemy
 * (SetBadEndingParams) or send it back to idling (RestartAfterStarting). FixedUpdate owns
 * horizontal motion through go_flag and turns a fall into a landing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scripts;

public class EnemyController : MonoBehaviour
{

    private float speed = 2.8f;
    private float direction = 1f;
    private bool playing;
    private bool starting;
    /// <summary>
    /// Latest GoTo or Jump routine; SetStarting stops it before the run to the start.
    /// </summary>
    private Coroutine coroutine;
    private Coroutine wainting_coroutine;
    private Coroutine go_to_play_coroutine;
    private Coroutine go_to_start_coroutine;
    private Animator enemyAnim;
    private bool is_reaching_point;
    private bool is_falling_down;
    private bool go_flag;
    private WaitingScenarios waitingScenarios;
    private GoToPlayScenario goToPlayScenario;
    private Rigidbody2D enemyRB;
    private Collider2D[] colliders;
    public GameObject throne;
    public GameObject start_point;
    public GameObject last_bound;

    void Start()
    {
        enemyAnim = gameObject.GetComponent<Animator>();
        enemyRB = gameObject.GetComponent<Rigidbody2D>(); 

        colliders = gameObject.GetComponents<Collider2D>(); 

        goToPlayScenario = new GoToPlayScenario();
        waitingScenarios = new WaitingScenarios();

        // The idle loop runs until SetStarting stops it.
        wainting_coroutine = StartCoroutine(WaitingAnimation());

        ThroneController throne_controller = throne.GetComponent<ThroneController>();
        throne_controller.SetEnemyParams += SetBadEndingParams; 
        throne_controller.goodEnding += RestartAfterStarting; 

        last_bound.GetComponent<LastBoundController>().EnemyEvent += RestartAfterStarting; // восстановление - вуу!!
    }

    void FixedUpdate() {

        // Any downward speed marks a fall and switches the animator to the falling pose.
        if (enemyRB.velocity.y < 0) {
            enemyAnim.SetBool("jumping_up", false);
            enemyAnim.SetBool("jumping_down", true);
            enemyAnim.SetBool("on_ground", false);
            enemyAnim.SetBool("running", false);
            is_falling_down = true;
        }
        // Landing is the first physics step with zero vertical speed after a fall; Stop also ends
        // the forward push a jump started.
        if (enemyRB.velocity.y == 0 && is_falling_down) {
            enemyAnim.SetBool("jumping_down", false);
            enemyAnim.SetBool("on_ground", true);
            is_falling_down = false;
            Stop();
        }
        if (go_flag) {
            // Moves 2.8 units per second along direction, which is 1 or -1.
            transform.Translate(Vector2.right * Time.deltaTime * direction * speed);
        }
    }
    

    IEnumerator WaitingAnimation()
    {
        while (true)
        {
            KeyValuePair<string, float> animation = waitingScenarios.GetScenario();
            switch (animation.Key) 
            {
                case "run":
                    Go();
                    break;
                case "stay":
                    Stop();
                    break;
                case "turn":
                    ChangeDirection();
                    break;
            }
            yield return new WaitForSeconds(animation.Value);
            // Each step ends with the enemy standing, so a run lasts only its own duration.
            Stop(); 
        }
    }

    IEnumerator GoToStart() {
        coroutine = StartCoroutine(GoTo());
        // GoTo clears starting when the last_point trigger is reached; this polls it once a
        // second.
        while(starting) {
            yield return new WaitForSeconds(1);
        }
        // Faces right (direction 1) before the scripted run begins.
        if (direction == -1) {
            ChangeDirection();
        }
        go_to_play_coroutine = StartCoroutine(GoToPlay());
    }

    IEnumerator GoToPlay()
    {
        // для микса анимаций из двух корутин
        StopCoroutine(go_to_start_coroutine);
        playing = true;
        Dictionary<string, Dictionary<string, float>> scenario = goToPlayScenario.GetScenario();
        foreach (KeyValuePair<string, Dictionary<string, float>> pair in scenario) {
            Dictionary<string, float> value = pair.Value;
            // Only the part before the first underscore picks the action; the rest of the key is
            // ignored here.
            string[] words = pair.Key.Split('_');
            switch (words[0]) {
                case "run":
                    coroutine = StartCoroutine(GoTo());
                    break;
                case "stay":
                    Stop();
                    break;
                case "turn":
                    ChangeDirection();
                    break;   
                case "jump":
                    coroutine = StartCoroutine(Jump(value["time"], value["jumpPower"])); 
                    break; 
            }
            // Each step waits its own time value before the next starts, while a run step's GoTo
            // keeps going in parallel until a point is reached.
            yield return new WaitForSeconds(value["time"]);
        }
        
    }

    void Go() {
        enemyAnim.SetBool("running", true);
        go_flag = true;
    }

    void Stop() {
        enemyAnim.SetBool("running", false);
        go_flag = false;
    }

    IEnumerator GoTo() {
        is_reaching_point = false;
        Go();
        // Polls once per fixed timestep until OnTriggerEnter2D reports a last_point while starting
        // or playing.
        while (!is_reaching_point) {
            yield return new WaitForSeconds(Time.fixedDeltaTime); 
        }
        Stop();
        if (starting) {
            starting = false;
        }
        is_reaching_point = false;
    }

    IEnumerator Jump(float time, float jumpPower) {
        // The enemy crouches for the given time, then leaps with an upward impulse and keeps
        // moving forward until FixedUpdate sees it land.
        Stop();
        enemyAnim.SetBool("charging", true);
        yield return new WaitForSeconds(time); 
        enemyAnim.SetBool("charging", false);
        enemyRB.AddForce(Vector2.up * jumpPower, ForceMode2D.Impulse);
        enemyAnim.SetBool("on_ground", false);
        enemyAnim.SetBool("jumping_up", true);
        go_flag = true;
    }

    void ChangeDirection() {
        transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
        direction = -direction;
    }
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "vertical_bound") {
            ChangeDirection();
        }
        if (collision.gameObject.CompareTag("last_point")) { // last_point
            if (starting || playing) {
                is_reaching_point = true;
            }    
        }
        
    }

    public void SetStarting() {
        // Ignored once the run to the start or the scripted play has begun, so repeated calls
        // start only one run.
        if (!starting && !playing) {
            starting = true;
            if (coroutine != null) {
                StopCoroutine(coroutine);
            }
            StopCoroutine(wainting_coroutine);
            go_to_start_coroutine = StartCoroutine(GoToStart());
        }    
    }
   
    public void SetBadEndingParams() {
        // Freezes the rival in place with its steps stopped and physics and collisions off for the
        // bad ending; Restart restores mass and gravity to 1 and idling.
        StopAllCoroutines();
        Stop();
        enemyRB.mass = 0;
        enemyRB.gravityScale = 0;
        enemyRB.velocity = Vector2.zero;
        SwitchColliders(false);
    }

    public void Restart() {
        StopAllCoroutines();
        Stop();
        // Undoes SetBadEndingParams, puts the enemy back at start_point and resumes idling.
        SwitchColliders(true);
        enemyRB.mass = 1;
        enemyRB.gravityScale = 1;
        transform.position = start_point.transform.position;
        playing = false;
        starting = false;
        enemyAnim.SetBool("charging", false);
        is_reaching_point = false;
        wainting_coroutine = StartCoroutine(WaitingAnimation());
    }

    public void RestartAfterStarting() {
        // Only an enemy in the scripted play phase is reset; idling or starting ones are left
        // alone.
        if (playing) {
            Restart();
        }
    }

    private void SwitchColliders(bool param) {
        foreach(Collider2D comp in colliders) {
            comp.enabled = param;
        }
    }

}
