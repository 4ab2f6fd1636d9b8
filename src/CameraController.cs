/*
 * Moves the camera a whole level at a time to follow the player, and after the throne's good
 * ending replaces that following with a slow downward drift.
 */
using UnityEngine;
using Scripts;

public class CameraController : MonoBehaviour
{
    private float speed = 0.5f;
    private float level_height = 15.0f;
    private GameObject player;
    private float offset;
    private float ending_delay = 3.0f;
    private bool is_ending = false;
    private float moving_down_delay = 0.01f;
    public GameObject throne;

    // Start is called before the first frame update
    void Start()
    {
        this.player = GameObject.Find("Player");
        this.throne.GetComponent<ThroneController>().goodEnding += Ending;
        // Half of level_height, so the camera flips once the player is more than half a level from
        // its centre.
        this.offset = 7.5f;
        this.transform.position = new Vector3(0, 0, -10);
    }

    void FixedUpdate()
    {
        if (is_ending)
        {
            return;
        }
        Vector3 player_position = player.transform.position;
        Vector3 camera_position = this.transform.position;
        // Example: with the camera at y 0 and the player at y 8, 8 exceeds 7.5, so the camera
        // jumps to y 15.
        if (player_position.y > camera_position.y + this.offset)
        {
            this.transform.position = new Vector3(0, camera_position.y + this.level_height, -10);
        }
        else if (player_position.y < camera_position.y - this.offset)
        {
            this.transform.position = new Vector3(0, camera_position.y - this.level_height, -10);
        }
    }

    private void Ending()
    {
        if (is_ending)
        {
            return;
        }
        // Set before the delay so repeated goodEnding events schedule only one descent, and so
        // FixedUpdate stops moving the camera.
        is_ending = true;
        Invoke("StartEnding", ending_delay);
    }

    private void StartEnding()
    {
        StartCoroutine("MovingDown");
    }

    private System.Collections.IEnumerator MovingDown()
    {
        while (true)
        {
            yield return new WaitForSeconds(moving_down_delay);
            this.transform.Translate(Vector2.down * Time.deltaTime * speed);
        }
    }
}
