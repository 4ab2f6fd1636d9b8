using UnityEngine;

/// <summary>
/// While enabled, every press of the up arrow lifts the player one 15 unit level.
/// </summary>
public class CheatController : MonoBehaviour
{
    private float level_height = 15.0f;
    private GameObject player;

    void Start()
    {
        this.player = GameObject.Find("Player");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Vector3 player_position = player.transform.position;
            player.transform.position = new Vector3(player_position.x, player_position.y + this.level_height, player_position.z);
        }
    }
}
