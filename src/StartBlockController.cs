/*
 * Tells the enemy controller to start when the object named Player enters this trigger. The
 * controller is looked up once at Start from the object named Enemy.
 */
using UnityEngine;

public class StartBlockController : MonoBehaviour
{
    private EnemyController enemyControllerScript;

    // Start is called before the first frame update
    void Start()
    {
        enemyControllerScript = GameObject.Find("Enemy").GetComponent<EnemyController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            enemyControllerScript.SetStarting();
        }
    }
}
