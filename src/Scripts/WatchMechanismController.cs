/*
 * Moves a platform up or down while the Player stands in its trigger zone. Mover and Stopper are
 * static, so entering any one mechanism starts the Moving coroutine on every subscribed instance.
 * Instances whose isOdd matches the caller's sink, the rest rise, and each stops at its own band.
 * Leaving stops them all. TimeStop from the linked time blocks prevents new starts until
 * TimeStart.
 */
using System.Collections;
using UnityEngine;

namespace Scripts
{
    public delegate void MechanismMover(bool isOdd);
    public delegate void MechanismStopper();

    public class WatchMechanismController : MonoBehaviour
    {
        private float movingSpeed = 0.01f;
        private float delay = 0.03f;

        public bool isOdd;
        
        /// <summary>
        /// Vertical bounds set in Start from the first trigger BoxCollider2D: start y plus or minus
        /// half its height. For example, a start y of 2 and a height of 1 give a band from 1.5 to
        /// 2.5.
        /// </summary>
        private float maxOffsetY;
        private float minOffsetY;
        private float startPosY;

        private bool isBlock;
        /// <summary>
        /// Marks that the Player's presence has already started movement, so OnTriggerStay2D does
        /// not start a new coroutine on every physics step.
        /// </summary>
        private bool isWasStay;

        public static event MechanismMover Mover;
        public static event MechanismStopper Stopper;
        
        public GameObject[] timeBlocks;

        void Start()
        {
            startPosY = transform.position.y;

            BoxCollider2D[] bcs = GetComponents<BoxCollider2D>();

            foreach (var bc in bcs)
            {
                if(bc.isTrigger)
                {
                    float offset = bc.size.y / 2;

                    maxOffsetY = startPosY + offset;
                    minOffsetY = startPosY - offset;
                    break;
                }
            }
            
            Mover += StartMoving;
            Stopper += StopMoving;

            foreach (var tmeBlock in timeBlocks)
            {
                TimeBlockController tbc = tmeBlock.GetComponent<TimeBlockController>();
                tbc.TimeStop += BlockMoving;
                tbc.TimeStart += UnblockMoving;
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.name == "Player")
            {
                if (isBlock) return;
                Mover?.Invoke(isOdd);
                isWasStay = true;
            }
                
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.gameObject.name == "Player")
            {
                Stopper?.Invoke();
                isWasStay = false;
            }
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            if (collision.gameObject.name == "Player")
            {
                if(isBlock)
                    return;
                if(isWasStay)
                    return;
                // Covers a Player who entered while blocked: isWasStay stayed false, so once
                // UnblockMoving runs, the next stay callback starts movement.
                Mover?.Invoke(isOdd);
                isWasStay = true;
            }
        }

        public IEnumerator Moving(bool isOdd)
        {
            while (true)
            {
                if (this.isOdd == isOdd)
                {
                    // The bound is checked before the step, so the platform can end up to one
                    // movingSpeed past its bound.
                    if(transform.position.y < minOffsetY)
                        break;

                    transform.Translate(Vector3.down * movingSpeed);
                }
                else
                {
                    if(transform.position.y > maxOffsetY)
                        break;
                    
                    transform.Translate(Vector3.up * movingSpeed);
                }
                
                // 0.01 units every 0.03 seconds is about 0.33 units per second.
                yield return new WaitForSeconds(delay);
            }
        }

        public void StartMoving(bool isOdd)
        {
            StartCoroutine("Moving", isOdd);
        }
        
        public void StopMoving()
        {
            StopCoroutine("Moving");
        }

        public void BlockMoving()
        {
            isBlock = true;
        }

        public void UnblockMoving()
        {
            isBlock = false;
        }

        private void OnDisable()
        {
            Mover -= StartMoving;
            Stopper -= StopMoving;
        }
    }
}
