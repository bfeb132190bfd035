using System.Collections.Generic;
using UnityEngine;

public class ResourcePickup : MonoBehaviour
{
    public float resourceAmount;
    public string resourceName;
    public Affinity affinity;
    public Color messageColor;

    public GameObject effect;

    /// <summary>
    /// Whenever a rigidbody enters the trigger, it will undergo a series of checks that will determine if it 
    /// is a BasicUnit  with a UnitResource of the correct resourceName.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.attachedRigidbody == null)
        {
            return;
        }

        BasicUnit entering = collision.attachedRigidbody.GetComponent<BasicUnit>();

        if(entering == null)
        {
            return;
        }

        // Searches the whole hierarchy under the rigidbody, so resources on child objects are
        // included.
        List<UnitResource> resourceList = new List<UnitResource>(collision.attachedRigidbody.GetComponentsInChildren<UnitResource>());

        // A unit with no UnitResource at all never consumes the pickup.
        if(resourceList.Count == 0)
        {
            return;
        }

        // There is no invulnerability check here, unlike the health pickup.
        if(entering.affinity == affinity)
        {
            foreach(UnitResource resource in resourceList)
            {
                // Every resource with a matching name gains the full amount. If none match, the
                // pickup is still consumed and the message still shown.
                if(resource.resourceName == resourceName)
                {
                    resource.GainResource(resourceAmount);
                }
            }

            MessageManager.Instance.DisplayMessage(transform.position, 
                "+" + resourceAmount, messageColor);

            if (effect != null)
            {
                Instantiate(effect, transform.position, Quaternion.identity);
            }

            Destroy(gameObject);
        }
    }
}
