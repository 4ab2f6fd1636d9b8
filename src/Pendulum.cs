/*
 * Swings an object between -23 and 23 degrees about z, fastest near the middle, and pauses or
 * resumes on time block events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scripts;

public class Pendulum : MonoBehaviour
{
    private float min_angle = -23, max_angle = 23;
    private float min_speed = 0.01f, speed;
    private float delay = 0.02f;
    private int direction = 1;

    public GameObject[] timeBlocks;

    void Start()
    {
        this.speed = min_speed;
        this.transform.rotation = Quaternion.Euler(0, 0, min_angle);
        StartCoroutine("Moving");
        foreach (var timeBlock in timeBlocks)
        {
            var controller = timeBlock.GetComponent<TimeBlockController>();
            controller.TimeStop += StopMoving;
            controller.TimeStart += StartMoving;
        }
    }

    System.Collections.IEnumerator Moving()
    {
        while (true)
        {
            Vector3 moving = Vector3.forward * speed;
            float curAngle = this.transform.rotation.eulerAngles.z;
            if (curAngle > max_angle)
            {
                // eulerAngles.z runs from 0 to 360, so a tilt of -23 reads 337 and folds back to
                // 23.
                curAngle = 360 - curAngle;
            }
            if (curAngle > max_angle)
            {
                // Example: at +24 degrees the fold gives 336, still above 23, so the direction
                // flips; speed then goes negative and is raised to min_speed.
                direction = direction * -1;
            }
            // At 0 degrees this gives 2.3 degrees per step; the moving vector above was built from
            // the speed set on the previous pass.
            speed = (max_angle - curAngle) / 10;
            if (speed < min_speed)
            {
                speed = min_speed;
            }
            this.transform.Rotate(moving * direction);
            yield return new WaitForSeconds(delay);
        }
    }

    public void StopMoving()
    {
        StopCoroutine("Moving");
    }

    public void StartMoving()
    {
        StopCoroutine("Moving");
        StartCoroutine("Moving");
    }
}
