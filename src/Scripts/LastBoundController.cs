/*
 * When an object named Player enters this trigger, raises RestorePlaforms and then EnemyEvent, in
 * that order, for whatever listeners have subscribed; with no subscribers nothing happens.
 */
using UnityEngine;

namespace Scripts
{
    public delegate void RestorePlaforms();
    public delegate void EnemyEvent();

    public class LastBoundController : MonoBehaviour
    {
        public event RestorePlaforms RestorePlaforms;
        public event RestorePlaforms EnemyEvent;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.name == "Player")
            {
                RestorePlaforms?.Invoke();
                EnemyEvent?.Invoke();
            }
            
        }
        
    }
}
