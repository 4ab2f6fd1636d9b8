/*
 * Deactivates its own object two seconds after the Player leaves its trigger.
 */
using UnityEngine;

public class DioController : MonoBehaviour
{
    void OnTriggerExit2D(Collider2D collision)
   {
        if (collision.gameObject.name == "Player") {
            Invoke("SelfDisable",2f);
        }
   }

    void SelfDisable()
    {
        gameObject.SetActive(false);
    }
}
