/*
 * Jitters an object around its start position and keeps it rotating. The Float coroutine takes a
 * small step every 0.1 s along x, y or both, and turns back whenever the object strays more than
 * 0.08 from the start. ReinitDirections re-rolls the drift directions every second and flips the
 * spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloatingRift : MonoBehaviour
{
    private int[] indexes = { -1, 1 };
    private int direction_x, direction_y, direction_rotate;
    private float speed = 0.25f;
    private float max_offset = 0.08f;
    private float rotation_speed = 0.3f;
    private Vector3 start_positon;

    void Start()
    {
        // Random.Range with ints excludes the upper bound, so each index is 0 or 1, picking -1 or
        // 1.
        direction_x = indexes[Random.Range(0, 2)];
        direction_y = indexes[Random.Range(0, 2)];
        direction_rotate = indexes[Random.Range(0, 2)];
        start_positon = transform.position;
        StartCoroutine("Float");
        InvokeRepeating("ReinitDirections", 2.0f, 1.0f);
    }

    System.Collections.IEnumerator Float()
    {
        while (true)
        {
            // 0, 1 or 2 choose a move along x, along y, or along both.
            int x = Random.Range(0, 3);
            if (this.transform.position.x > start_positon.x + max_offset)
            {
                // direction_x multiplies Vector2.left, so 1 moves left, back toward the start.
                direction_x = 1;
            }
            if (this.transform.position.x < start_positon.x - max_offset)
            {
                direction_x = -1;
            }
            if (this.transform.position.y > start_positon.y + max_offset)
            {
                direction_y = -1;
            }
            if (this.transform.position.y < start_positon.y - max_offset)
            {
                direction_y = 1;
            }
            switch (x)
            {
                case 0:
                    this.transform.Translate(Vector2.left * direction_x * Time.deltaTime * speed);
                    break;
                case 1:
                    this.transform.Translate(Vector2.up * direction_y * Time.deltaTime * speed);
                    break;
                case 2:
                    this.transform.Translate(Vector2.left * direction_x * Time.deltaTime * speed);
                    this.transform.Translate(Vector2.up * direction_y * Time.deltaTime * speed);
                    break;
                default:
                    break;
            }
            // transform.rotation.z is the quaternion's z component in -1..1, not degrees, and it
            // is added to rotation_speed.
            float angle = this.transform.rotation.z + rotation_speed;
            this.transform.Rotate(new Vector3(0.0f, 0.0f, angle) * direction_rotate);
            yield return new WaitForSeconds(0.1f);
        }
    }

    void ReinitDirections()
    {
        direction_x = indexes[Random.Range(0, 2)];
        direction_y = indexes[Random.Range(0, 2)];
        // The spin direction alternates each second rather than being re-rolled.
        direction_rotate = -direction_rotate;
    }
}
