/*
 * Each frame probes a 0.1-unit circle at this object's position against groundLayers, updates
 * onGround and onPlatform, and raises OnGrounded or OnLaunched only when grounding changes.
 */
using UnityEngine;

public class GroundChecker : MonoBehaviour
{
    public LayerMask groundLayers;
    public string platformLayer;
    public bool onGround, onPlatform;

    public SimpleEvent OnGrounded;
    public SimpleEvent OnLaunched;

    Collider2D touchedCollider;

    // Update is called once per frame
    void Update()
    {
        // The assignment keeps the first overlapping collider; with nothing overlapping, Unity
        // treats the result as false and takes the else branch.
        if(touchedCollider = Physics2D.OverlapCircle(transform.position, 0.1f, groundLayers))
        {
            if(!onGround)
            {
                OnGrounded?.Invoke();
            }

            onGround = true;

            if(touchedCollider.gameObject.layer == LayerMask.NameToLayer(platformLayer))
            {
                onPlatform = true;
            }
        }
        else
        {
            if (onGround)
            {
                OnLaunched?.Invoke();
            }

            onGround = false;
            onPlatform = false;
        }
    }
}
