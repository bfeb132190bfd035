/*
 * Destroys this object when its BasicUnit dies, after deathDelay seconds if positive, and spawns
 * removalEffect at effectPosition or else at this object's position.
 */
using UnityEngine;

public class RemoveOnDeath : MonoBehaviour
{
    public BasicUnit user;
    public float deathDelay;
    public GameObject removalEffect;
    public Transform effectPosition; //optional
    // Start is called before the first frame update
    void Start()
    {
        if(user == null)
        {
            user = GetComponentInParent<BasicUnit>();
        }

        user.OnDeath += Remove;
    }

    private void Remove()
    {
        // A zero or negative delay removes the object immediately, inside the death event.
        if (deathDelay > 0)
        {
            Invoke(nameof(DelayedRemove), deathDelay);
        }
        else
        {
            DestroyObj();
        }
    }

    private void DelayedRemove()
    {
        DestroyObj();
    }

    private void DestroyObj()
    {
        // Destruction is deferred to the end of the frame, so transform.position below is still
        // valid.
        Destroy(gameObject);

        if (removalEffect != null && effectPosition != null)
        {
            Instantiate(removalEffect, effectPosition.position, Quaternion.identity);
        }
        else if (removalEffect != null)
        {
            Instantiate(removalEffect, transform.position, Quaternion.identity);
        }
    }
}
