/*
 * Handles what enters this trigger. The Player clears the path held by the KFPPathController found
 * in Start and restores its blocks and white light. An object tagged chicken turns on every
 * lighting animation and is replaced by a roasted copy.
 */
using UnityEngine;

public class BoundKFPPath : MonoBehaviour
{
    public GameObject roasted_chicken;
    public GameObject[] electricColLightingAnimations;
    private KFPPathController kFPPathControllerScript;
    private float life_time_roasted = 15f;

    // Start is called before the first frame update
    void Start()
    {
        kFPPathControllerScript = GameObject.Find("KFPPath").GetComponent<KFPPathController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject obj = collision.gameObject;
        if (obj.name == "Player")
        {
            kFPPathControllerScript.path = "";
            kFPPathControllerScript.BlocksColliderRestore();
            kFPPathControllerScript.SetLightColor("white");
        } else if (obj.CompareTag("chicken"))
        {
            foreach(GameObject g in electricColLightingAnimations)
            {
                g.SetActive(true);
            }
            GameObject roastedChick = Instantiate(roasted_chicken, obj.transform.position, Quaternion.identity); 
            Destroy(obj);

            // The roasted copy removes itself after 15 seconds.
            Destroy(roastedChick, life_time_roasted);
            // Capped so the count stops at 999.
            if(kFPPathControllerScript.lostChickensCounter < 999)
            {
                kFPPathControllerScript.lostChickensCounter++;
            }
        }
    }

}
