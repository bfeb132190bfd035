/*
 * Destroys its GameObject after autoDestroy seconds when that is positive, or whenever
 * DestroyObject is called.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour
{
    public float autoDestroy;


    private void Start()
    {
        if(autoDestroy > 0)
        {
            Invoke("DestroyObject", autoDestroy);
        }
    }

    public virtual void DestroyObject() 
    {
        Destroy(gameObject);
    }
}
