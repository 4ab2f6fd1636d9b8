/*
 * Drifts a cloud leftward in jumps every 0.5 s at a random speed, and once it leaves the object
 * named Background it is moved back to the right side at a random height with a new speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cloud : MonoBehaviour
{
    private float min_speed = 0.2f;
    private float max_speed = 0.8f;
    private float speed;
    private float direction = -1;
    private float delay = 0.5f;
    private float spawn_offset_y = 6.0f;
    private float spawn_offset_x = 11.5f;

    void Start()
    {
        InitSpeed();
        StartCoroutine("Moving");
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision == null) return;
        if (collision.gameObject.name == "Background")
        {
            InitSpeed();
            this.transform.localPosition = new Vector3(spawn_offset_x, Random.Range(-spawn_offset_y, spawn_offset_y), 0.0f);
        }
    }

    private void InitSpeed()
    {
        speed = Random.Range(min_speed, max_speed);
    }

    System.Collections.IEnumerator Moving()
    {
        while (true)
        {
            // Time.deltaTime is one frame's length, not the 0.5 s wait, so each jump is small.
            this.transform.Translate(Vector3.right * speed * direction * Time.deltaTime);
            yield return new WaitForSeconds(delay);
        }
    }
}
