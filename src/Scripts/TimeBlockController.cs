/*
 * Turns a Player touch into a timed freeze. TimeStop is raised at once and TimeStart follows
 * triggerDelay seconds later. Meanwhile the number prefabs from 1 up to triggerDelay appear at the
 * block one after another, one per second. The trigger flag stops a second touch from restarting
 * the cycle until TimeStart has been raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scripts
{
    public delegate void TimeStopper();

    public class TimeBlockController : MonoBehaviour
    {
        /// <summary>
        /// Set from a Player touch until TriggerEnding runs; while it is set, further touches are
        /// ignored.
        /// </summary>
        private bool trigger;
        private float triggerDelay = 5f;
        
        Dictionary<string, GameObject> numbers;

        public event TimeStopper TimeStop;
        public event TimeStopper TimeStart;
        void Start()
        {
            numbers = new Dictionary<string, GameObject>();
            InitNumbers();
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.name == "Player")
            {
                if(trigger)
                    return;
                trigger = true;
                TimeStop?.Invoke();
                Invoke("TriggerEnding", triggerDelay);
                StartCoroutine("StartCounter");
            }
               
        }

        private void TriggerEnding()
        {
            TimeStart?.Invoke();
            trigger = false;
        }

        private void InitNumbers()
        {
            // With the default delay of 5, loads prefabs/numbers/1 through prefabs/numbers/5,
            // keyed by the digit as a string so StartCounter can look them up.
            for (int i = 1; i <= triggerDelay; i++)
            {
                GameObject numberPrefab = Resources.Load<GameObject>("prefabs/numbers/" + i);
                numbers[i.ToString()] = numberPrefab;
            }
        }

        IEnumerator StartCounter()
        {
            float delay = 1;
            for (int i = 1; i <= triggerDelay; i++)
            {
                Vector3 objectPosition = new Vector3(transform.position.x, transform.position.y, 0.7f);
                GameObject clone = Instantiate (numbers[i.ToString()], objectPosition, Quaternion.identity);
                Destroy(clone, delay);
                yield return new WaitForSeconds(delay);       
            } 
        }
    }
}
