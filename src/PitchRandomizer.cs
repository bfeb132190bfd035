/*
 * Sets the AudioSource pitch once at start to a random value between randomRangeLow and
 * randomRangeHigh, using this object's AudioSource if target is unset.
 */
using UnityEngine;

public class PitchRandomizer : MonoBehaviour
{
    public AudioSource target;

    public float randomRangeLow = 0.8f;
    public float randomRangeHigh = 1.2f;

    private void Start()
    {
        if(target == null)
        {
            target = GetComponent<AudioSource>();
        }
        target.pitch = Random.Range(randomRangeLow, randomRangeHigh);
    }
}
