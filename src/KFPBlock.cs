/*
 * Checks each block the Player steps on against the path stored in KFPPathController.
 */
using UnityEngine;

public class KFPBlock : MonoBehaviour
{
    private PlayerController playerControllerScript;
    private KFPPathController kFPPathControllerScript;

    // Start is called before the first frame update
    void Start()
    {
        playerControllerScript = GameObject.Find("Player").GetComponent<PlayerController>();
        kFPPathControllerScript = GameObject.Find("KFPPath").GetComponent<KFPPathController>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            string pathAnswer = kFPPathControllerScript.path;
            // The first block entered on an empty path sets the path and the light colour to this
            // block's tag; any later block with a different tag removes the blocks' colliders.
            if (pathAnswer == "") {
                kFPPathControllerScript.path = tag;
                kFPPathControllerScript.SetLightColor(tag);
            } else
            {
                if (!tag.Equals(pathAnswer))
                {
                    kFPPathControllerScript.BlocksColliderRemove(); 
                }
            }
        }
    }
}
