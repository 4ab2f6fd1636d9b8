/*
 * Tracks whether the Player is outside this trigger: onExit turns true when the Player leaves and
 * false when it re-enters.
 */
using UnityEngine;

public class FirstQuizBG : MonoBehaviour
{
    public bool onExit;
    void Start()
    {
    }

    void Update()
    {
    }


    void OnTriggerExit2D(Collider2D collision)
   {
        if (collision.gameObject.name == "Player") {
            onExit = true;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player") {
            onExit = false;
        }
    }
   
}
