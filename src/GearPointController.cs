using UnityEngine;

public class GearPointController : MonoBehaviour
{
    /// <summary>
    /// The gear object must carry a Gear component, or Start leaves gearController null.
    /// </summary>
    public GameObject gear;

    private Gear gearController;
    // Start is called before the first frame update
    void Start()
    {
        gearController = gear.GetComponent<Gear>();
    }

    /// <summary>
    /// Only colliders tagged "gear_flag" reverse the gear; every other trigger contact is ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "gear_flag"){
            // Each entry flips direction, so two flags hit in a row cancel out.
            gearController.ChangeDirection();
        }
    }
}
