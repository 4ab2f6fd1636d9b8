/*
 * Makes every block tagged last_block crumble when the throne raises its destroy event, and
 * rebuild when the last bound raises its restore event. Colliders switch off at once, while each
 * block's destroy animation starts after its own random delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scripts;

public class LastBlockController : MonoBehaviour {
    public GameObject throne;
    public GameObject lastBound;

    private float min_delay = 0.1f;
    private float max_delay = 0.5f;

    private GameObject[] blocks;
    private Animator[] anim_blocks;
    private bool is_disabled;

    void Start() {
        // Blocks are gathered only once, here, so tagged blocks created later are not managed.
        // anim_blocks keeps the same index order as blocks.
        blocks = GameObject.FindGameObjectsWithTag("last_block");
        int blockCount = blocks.Length;
        anim_blocks = new Animator[blockCount];
        for (int i = 0; i < blockCount; i++) {
            anim_blocks[i] = blocks[i].GetComponent<Animator>();
        }

        ThroneController throneController = throne.GetComponent<ThroneController>();
        LastBoundController lastBoundController = lastBound.GetComponent<LastBoundController>();

        // Handlers are attached in Start, so any event raised before this object starts is missed.
        throneController.DestroyPlatforms += DisableBlocks;
        lastBoundController.RestorePlaforms += EnableBlocks;
    }
    
    private void DisableBlocks() {
        foreach (GameObject block in blocks) {
            block.GetComponent<Collider2D>().enabled = false;
        }
        foreach (Animator anim in anim_blocks) {
            // Each block draws its own delay between 0.1 and 0.5, so the blocks crumble in a
            // scattered order.
            float delay = Random.Range(min_delay, max_delay);
            StartCoroutine(DestroyAnimation(anim, delay));
        }
        is_disabled = true;
    }

    private void EnableBlocks() {
        if (is_disabled) {
            // Crumbles still waiting for their delay are cancelled.
            StopAllCoroutines();
            foreach (GameObject block in blocks) {
                block.GetComponent<Collider2D>().enabled = true;
            }
            foreach (Animator anim in anim_blocks) {
                anim.SetTrigger("restore");
            }
            is_disabled = false;
        }
    }


    IEnumerator DestroyAnimation(Animator anim, float wait) {
        yield return new WaitForSeconds(wait);
        anim.SetTrigger("destroy");

    }
}
