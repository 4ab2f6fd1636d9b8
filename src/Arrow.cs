/*
 * Spins this object about its z axis by speed times direction degrees every 0.03 s, and pauses or
 * resumes that spin when any listed time block raises its stop or start event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scripts;

public class Arrow : MonoBehaviour
{
    public int direction = 1;
    public float speed = 0.35f;
    public GameObject[] timeBlocks;
    private float delay = 0.03f;

    void Start()
    {
        StartCoroutine("Moving");
        foreach (var timeBlock in timeBlocks)
        {
            var controller = timeBlock.GetComponent<TimeBlockController>();
            // Every listed object must carry a TimeBlockController, since the GetComponent result
            // is used without a check.
            controller.TimeStop += StopMoving;
            controller.TimeStart += StartMoving;
        }
    }

    System.Collections.IEnumerator Moving()
    {
        while (true)
        {
            Vector3 moving = Vector3.forward * speed;
            this.transform.Rotate(moving * direction);
            yield return new WaitForSeconds(delay);
        }
    }

    public void ChangeDirection()
    {
        this.direction = this.direction * -1;
    }

    public void StopMoving()
    {
        StopCoroutine("Moving");
    }

    public void StartMoving()
    {
        // A Moving that is already going is stopped first, so only one ever runs.
        StopCoroutine("Moving");
        StartCoroutine("Moving");
    }
}
