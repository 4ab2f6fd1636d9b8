/*
 * Spins a gear about z, pausing and resuming on time block events; reversing a gear also reverses
 * each gear in its chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scripts;

public class Gear : MonoBehaviour
{
    public int direction = 1;
    private float speed = 0.35f;
    public Gear[] chainGears;
    public GameObject[] timeBlocks;
    private float delay = 0.03f;

    void Start()
    {
        StartCoroutine("Moving");
        foreach (var timeBlock in timeBlocks)
        {
            // Every listed object must carry a TimeBlockController, since the lookup result is
            // used without a check.
            var controller = timeBlock.GetComponent<TimeBlockController>();
            controller.TimeStop += StopMoving;
            controller.TimeStart += StartMoving;
        }
    }

    System.Collections.IEnumerator Moving()
    {
        while (true)
        {
            // 0.35 degrees every 0.03 s, roughly 11.7 degrees per second.
            Vector3 moving = Vector3.forward * speed;
            this.transform.Rotate(moving * direction);
            yield return new WaitForSeconds(delay);
        }
    }

    public void ChangeDirection()
    {
        this.direction = this.direction * -1;
        // Each chained gear runs its own ChangeDirection, so the reversal spreads through chains
        // of chains.
        if (this.chainGears != null)
        {
            foreach (var gear in chainGears)
            {
                gear.ChangeDirection();
            }
        }
    }

    public void StopMoving()
    {
        StopCoroutine("Moving");
    }

    public void StartMoving()
    {
        // A Moving that is already running is stopped first, so only one loop ever runs.
        StopCoroutine("Moving");
        StartCoroutine("Moving");
    }
}
