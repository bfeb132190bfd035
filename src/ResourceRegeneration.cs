using UnityEngine;

public class ResourceRegeneration : MonoBehaviour
{
    public UnitResource target;
    public float regenRate;
    // Start is called before the first frame update
    void Start()
    {
        if(target == null)
        {
            target = GetComponent<UnitResource>();
        }

        if(target == null)
        {
            Debug.LogWarning("Regenerator not attached to resource!");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(target == null)
        {
            return;
        }

        // Scaled by deltaTime, so regenRate is per second: 5 at a 0.02 s frame adds 0.1.
        // GainResource caps at maxAmount.
        target.GainResource(regenRate * Time.deltaTime);
    }
}
