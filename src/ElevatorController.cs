/*
 * Moves the platform upward after the object named Enemy enters its trigger. Once a short upward
 * ray from above it meets the collider named elevator_bound, the platform is sent back to where it
 * started. Start records the start position and takes the ray's height offset from the first
 * trigger BoxCollider2D.
 */
using UnityEngine;


public class ElevatorController : MonoBehaviour
{
    private Vector3 start_position;
    private Vector3 raycast_position;
    private float ray_offset;
    private float speed = 0.5f;
    private float direction = 1f;
    private float ray_length = 0.1f;

    void Start()
    {
        start_position = transform.position;

        BoxCollider2D[] components = GetComponents<BoxCollider2D>();
        foreach (BoxCollider2D comp in components){
            if (comp.isTrigger) {
                // Half the trigger's world height, added to the position's y to lift the ray
                // origin.
                ray_offset = comp.bounds.extents.y;
                break;
            }
        }
       
    }


    void Update()
    {
        raycast_position = new Vector3(transform.position.x, transform.position.y + ray_offset, transform.position.z);
        RaycastHit2D hit = Physics2D.Raycast(raycast_position, Vector2.up, ray_length);
        if (hit.collider != null && hit.collider.name == "elevator_bound") {
            float returnDelay = 10f;
            // Runs every frame while the bound is hit, but queues a GoToStart only when none is
            // pending; it fires 10 s later.
            StopCoroutine("Up");
            if (!IsInvoking("GoToStart"))
                Invoke("GoToStart", returnDelay);
        }
        Physics2D.SyncTransforms();
    }

    void OnTriggerEnter2D(Collider2D collision) {
        float delayTime = 1f;
        if (collision != null && collision.gameObject.name == "Enemy") {
            // Climbing starts one second after the Enemy touches the platform.
            Invoke("GoToUp", delayTime);
        }
    }

    System.Collections.IEnumerator Up()
    {
        while (true)
        {
            // Climbs about 0.5 units per second, stepping once per fixed-timestep wait.
            transform.Translate(Vector2.up * Time.fixedDeltaTime * direction * speed);
            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
    }

    void GoToUp() {
        StartCoroutine("Up");
    }

    void GoToStart() {
        transform.position = start_position;
    }
}
