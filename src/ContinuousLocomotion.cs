using UnityEngine;

/// <summary>
/// This unit will move continuously forward and push all its own {forces}.
/// </summary>
public class ContinuousLocomotion : MonoBehaviour
{
    public Locomotor motor;

    void Start()
    {
        if(motor == null)
        {
            motor = GetComponentInParent<Locomotor>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Called every frame, so stopTimer keeps resetting and autoStop braking never starts while
        // stopTime is positive.
        motor.Forward();
    }
}
