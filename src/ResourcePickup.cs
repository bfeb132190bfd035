using System.Collections.Generic;
using UnityEngine;

public class ResourcePickup : MonoBehaviour
{
    public float resourceAmount;
    public string resourceName;
    public Affinity affinity;
    public Color messageColor;

    public GameObject effect;
    private bool taken;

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
        resourceList.RemoveAll(r => r.resourceName != resourceName);

        // A unit with no UnitResource of that name never consumes the pickup.
        if(resourceList.Count == 0)
        {
            return;
        }

        // There is no invulnerability check here, unlike the health pickup.
        if(entering.affinity == affinity && !taken)
        {
            taken = true;
            foreach(UnitResource resource in resourceList)
            {
                // Every resource with a matching name gains the full amount.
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
