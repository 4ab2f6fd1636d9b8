using UnityEngine;

/// <summary>
/// Walks back and forth across whatever it lands on and destroys itself when it touches another
/// spawned chicken.
/// </summary>
public class ChickenController : MonoBehaviour
{
    private float speed = 1.5f; // скорость
    public short direction = 1; // направление

    public float distance; // дистанция

    private bool onGround = false; // флаг - на земле
    private GameObject block; // блок, на котром курица
    private float block_x;

    void FixedUpdate()
    {
        if (!onGround)
        {
            return;
        }
        if (direction > 0)
        { // вправо
            // Turns once it is more than half the block's width to the right of the block's
            // centre.
            if (block_x <= this.transform.position.x - distance)
            { // если дошли до правого края - в другую сторону
                direction *= -1;
                // Mirrors the sprite by flipping the x scale.
                this.transform.localScale = new Vector2(-this.transform.localScale.x, this.transform.localScale.y);
            }
        }
        else
        { // влево
            if (block_x >= this.transform.position.x + distance)
            { // если дошли до левого края - в другую сторону
                direction *= -1;
                this.transform.localScale = new Vector2(-this.transform.localScale.x, this.transform.localScale.y);
            }
        }

        if (onGround)
        {
            this.transform.Translate(Vector2.right * Time.deltaTime * speed * direction);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    { // курица начала контактировать
        if (collision.gameObject.name != "Player")
        {
            block = collision.gameObject;
            block_x = block.transform.position.x;
            // Half the block's width, used as the walking range on each side of the block's
            // centre.
            distance = collision.collider.bounds.size.x / 2;
            onGround = true;
        }
        // Both chickens get this event, so both are removed.
        if (collision.gameObject.name == "chicken(Clone)")
        { // если сталкиваемся с другой курицей - уничтожаем себя
            Object.Destroy(this.gameObject);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    { // курица закончила контактировать
        // Only leaving the block it walks on counts as leaving the ground.
        if (collision.gameObject == block)
        {
            block = null;
            onGround = false;
        }
    }
}
