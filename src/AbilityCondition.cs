/*
 * Base for ability gates: CheckCondition reports readiness, where 1 or more means usable, and Use
 * consumes it.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class AbilityCondition : MonoBehaviour { 
   public abstract float CheckCondition();
   public abstract void Use();
}
