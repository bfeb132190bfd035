using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    public float healthAmount;
    public Affinity affinity;
    public Color messageColor;

    public GameObject effect;
    private bool taken;

    /// <summary>
    /// Whenever a rigidbody enters the trigger, it will undergo a series of checks that will determine if it 
    /// is a vulnerable BasicUnit of the matching affinity, which is then healed.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.attachedRigidbody == null)
        {
            return;
        }

        // BasicUnit is looked up on the rigidbody's object rather than the collider, so a unit's
        // child colliders still count.
        BasicUnit entering = collision.attachedRigidbody.GetComponent<BasicUnit>();

        if(entering == null)
        {
            return;
        }

        // With the wrong affinity or an invulnerable unit, the pickup stays in place for another
        // unit to take.
        if(entering.affinity == affinity && !entering.isInvulnerable && !taken)
        {
            taken = true;
            entering.GainHealth(healthAmount);
            // The message shows the configured amount, not what the unit actually gained.
            MessageManager.Instance.DisplayMessage(transform.position,
                "+" + healthAmount, messageColor);

            if(effect != null)
            {
                Instantiate(effect, transform.position, Quaternion.identity);
            }

            Destroy(gameObject);
        }
    }
}
