/*
 * Pins this object to gearPoint's x and y every physics step, keeping its own z and zeroing any
 * Rigidbody2D velocity so physics adds no drift.
 */
using UnityEngine;

public class WatchBlockChaser : MonoBehaviour
{
    public GameObject gearPoint;
    private Rigidbody2D rb;
    private Vector3 gearPointPos;
    private float z;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        z = this.transform.position.z;
    }

    void FixedUpdate()
    {
        gearPointPos = gearPoint.transform.position;
        this.transform.position = new Vector3(gearPointPos.x, gearPointPos.y, z);
        if (rb != null)
        {
            rb.velocity = Vector2.zero;
        }
    }
}
