/*
 * Spawns a tentacle beside the Player while it stands idle inside this trigger, then drags it
 * across the Player's spot. Standing still with no input arms a delayed Chasing call. Input,
 * leaving the trigger, or the tentacle disappearing calls StopChasing, which clears the flag, the
 * coroutine, the tentacle and the pending call. At most one tentacle exists at a time, held in
 * tentacle_obj.
 */
using UnityEngine;
using System.Collections;

public class CthuluController : MonoBehaviour
{
    public GameObject tentacle;
    public float delayChasing;
    public float tentacle_speed;
    private GameObject tentacle_obj;
    private PlayerController playerController;
    private float fix_offset = 1.1f;
    private int[] indexes = new [] {-1, 1};
    private bool isChaseFlag;
    private float offset;

    void Start() {
        playerController = GameObject.Find("Player").GetComponent<PlayerController>();
        // Measures a throwaway tentacle once, so later spawns sit 1.1 tentacle widths to one side
        // of the Player.
        offset = InitOffset();
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player") {
            if (playerController.isUserInput) {
                if (isChaseFlag) {
                    StopChasing()   ;
                }
            } else if (!isChaseFlag) {
                isChaseFlag = true;
                Invoke("Chasing", delayChasing);
            }
        }
    }

    private void Chasing()
    {
        if (tentacle_obj != null) {
            return;
        }
        // index is -1 or 1 and chooses the left or right side; the int overload of Random.Range
        // excludes 2.
        int index = indexes[Random.Range(0, 2)];
        Vector3 pos = playerController.transform.position;
        pos.x += offset * index;
        tentacle_obj = Instantiate(tentacle, pos, Quaternion.identity);
        Vector3 scale = tentacle_obj.transform.localScale;
        // Flips the sprite to face the Player: a spawn on the right (index 1) gets its x scale
        // negated.
        scale = new Vector2(scale.x * -index, scale.y);
        tentacle_obj.transform.localScale = scale;
        StartCoroutine("TentacleMove", index);
    }

    private float InitOffset() {
        tentacle_obj = Instantiate(tentacle, transform.position, Quaternion.identity);
        float tentacle_width = tentacle_obj.GetComponent<Collider2D>().bounds.size.x;
        DestroyTentacle();
        return tentacle_width * fix_offset;
    }


    private void DestroyTentacle() {
        if (tentacle_obj != null) {
            Destroy(tentacle_obj);
            tentacle_obj = null;
        }
    }

    IEnumerator TentacleMove(float direction)
    {
        while (true)
        {
            if (tentacle_obj == null) {
                StopChasing();
                break;
            }
            // Moves toward the Player; with direction 1 a tentacle spawned on the right travels
            // left.
            tentacle_obj.transform.Translate(Vector2.left * direction * Time.deltaTime * tentacle_speed);
            yield return new WaitForSeconds(0.1f);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player") {
            StopChasing();
        }
    }

    private void StopChasing() {
        isChaseFlag = false;
        StopCoroutine("TentacleMove");
        if (tentacle_obj != null) {
            DestroyTentacle();
        }
        CancelInvoke("Chasing");
    }
}
