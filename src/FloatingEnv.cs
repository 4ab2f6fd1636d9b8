/*
 * Bobs an object up and down between its starting height and a point a quarter of its box
 * collider's height below it, at 0.1 units per second.
 */
using UnityEngine;

public class FloatingEnv : MonoBehaviour
{
    private float floatSpeed;
    private float maxHeightPoint, minHeightPoint;
    private float target;
    private Vector2 v_direction;
    private BoxCollider2D box;

    // Start is called before the first frame update
    void Start()
    {
        box = GetComponent<BoxCollider2D>();
        floatSpeed = 0.1f;
        maxHeightPoint = transform.position.y;
        // extents.y is half the height, so halving it again gives a quarter: a box 2 units tall
        // dips 0.5.
        minHeightPoint = transform.position.y - box.bounds.extents.y / 2;
        target = minHeightPoint;
        v_direction = Vector2.down;
    }

    void FixedUpdate()
    {
        transform.Translate(direction() * Time.deltaTime * floatSpeed);
        if (v_direction == Vector2.down)
        {
            if (transform.position.y <= minHeightPoint)
            {
                v_direction = Vector2.up;
            }
        }
        else if (v_direction == Vector2.up)
        {
            if (transform.position.y >= maxHeightPoint)
            {
                v_direction = Vector2.down;
            }
        }
    }

    private Vector2 direction()
    {
        // target follows v_direction while the object is within range, so the returned vector
        // matches the direction FixedUpdate last chose.
        if (transform.position.y >= minHeightPoint && v_direction == Vector2.down)
        {
            target = minHeightPoint;
        }
        else if (transform.position.y <= maxHeightPoint && v_direction == Vector2.up)
        {
            target = maxHeightPoint;
        }
        if (target == minHeightPoint)
        {
            return Vector2.down;
        }

        return Vector2.up;
    }
}
