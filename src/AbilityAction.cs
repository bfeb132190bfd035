/*
 * Base for ability steps: Ability waits waitTime seconds, then calls Perform.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class AbilityAction : MonoBehaviour {
   public float waitTime;

   public abstract void Perform();
}
