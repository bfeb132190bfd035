/*
 * Removes whatever enters its trigger. A body with a BasicUnit takes 9999 damage so its own death
 * handling runs, and an ObjectDestroyer uses its DestroyObject. Any other body is destroyed
 * outright, and a collider with no attached rigidbody loses only its own GameObject.
 */
using UnityEngine;

public class Cleanup : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.attachedRigidbody == null)
        {
            Destroy(collision.gameObject);
            return;
        }

        if(collision.attachedRigidbody.gameObject.GetComponent<BasicUnit>() != null)
        {
            collision.attachedRigidbody.gameObject.GetComponent<BasicUnit>().TakeDamage(9999);
        }
        else if (collision.attachedRigidbody.gameObject.GetComponent<ObjectDestroyer>() != null)
        {
            collision.attachedRigidbody.gameObject.GetComponent<ObjectDestroyer>().DestroyObject();
        }
        else
        {
            Destroy(collision.attachedRigidbody.gameObject);
        }
    }
}
