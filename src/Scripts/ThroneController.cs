/*
 * Reacts the same way to trigger overlaps and to physical collisions: a Player contact raises
 * goodEnding, and an Enemy contact raises DestroyPlatforms and then SetEnemyParams. Objects with
 * any other name are ignored.
 */
using UnityEngine;

namespace Scripts
{
    public delegate void DestroyPlatforms();
    public delegate void BadEnding();
    public delegate void GoodEnding();
    public class ThroneController : MonoBehaviour
    {
        public event DestroyPlatforms DestroyPlatforms;
        public event BadEnding SetEnemyParams;
        public event GoodEnding goodEnding;
        
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.name == "Player")
                goodEnding?.Invoke();
            else if (collision.gameObject.name == "Enemy")
            {
                DestroyPlatforms?.Invoke();
                SetEnemyParams?.Invoke();
            }
        }
        
        /// <summary>
        /// Mirrors OnTriggerEnter2D so the same outcome fires for both trigger and non-trigger
        /// contacts.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.name == "Player")
                goodEnding?.Invoke();
            else if (collision.gameObject.name == "Enemy")
            {
                DestroyPlatforms?.Invoke();
                SetEnemyParams?.Invoke();
            }
        }

        
    }
}
