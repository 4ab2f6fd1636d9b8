using UnityEngine;

public class Lighting : MonoBehaviour
{
    private PlayerController playerControllerScript;

    public GameObject lamp;
    private float delay = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
        playerControllerScript = GameObject.Find("Player").GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Every collision schedules its own toggle, so two hits close together switch the lamp twice
    /// and leave it as it was.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Invoke("TurnOffOn", delay);
    }

    /// <summary>
    /// Checks onGround after the delay, not when the hit happens.
    /// </summary>
    private void TurnOffOn()
    {
        if (playerControllerScript.onGround)
        {
            lamp.SetActive(!lamp.activeSelf);
        }
    }
}
