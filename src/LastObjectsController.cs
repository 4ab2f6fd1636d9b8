/*
 * Disables the 2D colliders on a list of objects when the throne raises DestroyPlatforms and
 * re-enables them when the last bound raises RestorePlaforms. Start subscribes both handlers, and
 * each handler walks every listed object.
 */
using Scripts;
using System.Security;
using UnityEngine;

public class LastObjectsController : MonoBehaviour
{
    public GameObject[] lastObjects;
    public GameObject throne;
    public GameObject lastBound;

    private void Start()
    {
        var throneControll = throne.GetComponent<ThroneController>();
        var lastBoundControll = lastBound.GetComponent<LastBoundController>();

        throneControll.DestroyPlatforms += DisableBlocks;
        lastBoundControll.RestorePlaforms += EnableBlocks;
    }

    private void DisableBlocks()
    {
        foreach (var lO in lastObjects)
        {
            // GetComponents covers objects carrying several colliders, not just the first one.
            foreach (var collider in lO.GetComponents<Collider2D>())
            {
                collider.enabled = false;
            }
        }
    }

    private void EnableBlocks()
    {
        foreach (var lO in lastObjects)
        {
            foreach (var collider in lO.GetComponents<Collider2D>())
            {
                collider.enabled = true;
            }
        }
    }
}
