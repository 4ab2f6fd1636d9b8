/*
 * Destroys its own object once the object named Player leaves its trigger collider.
 */
using UnityEngine;


public class TentacleController : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            Destroy(this.gameObject);
        }
            
    }
}
