/*
 * Shows the assigned tip object when a collision with the object named Player begins.
 */
using UnityEngine;

public class AbyssToggleTip : MonoBehaviour
{

    public GameObject tip;
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "Player") {
            tip.SetActive(true);
        }
    }

}
