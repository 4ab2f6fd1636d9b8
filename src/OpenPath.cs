/*
 * Slides an object along local y to yPos with an accelerating lerp, then stops the repeating call
 * and disables itself once within offset of the target.
 */
using UnityEngine;

public class OpenPath : MonoBehaviour
{
    public float yPos;
    [SerializeField]
    private float speed = 0.01f, offset = 0.01f;
    private const float value = 0.01f;

    private Vector3 target;

    void Start()
    {
        target = new Vector3(transform.localPosition.x, yPos, transform.localPosition.z);
        // The repeat interval is whatever Time.deltaTime is when Start runs.
        InvokeRepeating("Open", 0.0f, Time.deltaTime);
    }

    private void FixedUpdate()
    {
        float curYPos = transform.localPosition.y;
        if (curYPos == yPos || (curYPos < yPos + offset && curYPos > yPos - offset))
        {
            CancelInvoke();
            this.enabled = false;
        }
    }

    private void Open()
    {
        this.transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * speed);
        speed += value;
    }
}
