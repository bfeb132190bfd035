/*
 * Runs a configurable ability. It is usable only when each attached AbilityCondition reports at
 * least 1. Using it consumes every condition and then plays its AbilityAction list in order on a
 * coroutine. CanUseState exposes the lowest condition value, capped at 1, as a readiness fraction;
 * with no conditions it returns 1 and CanUse returns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Ability : MonoBehaviour {
   [Header("Ability")]
   public string abilityName;
   public SimpleEvent OnUse;
   public List<AbilityAction> actions;
   public List<AbilityCondition> conditions;
   public string abilityClass;
   [Header("Auto-Acquired")]
   public BasicUnit user;
   public Affinity affinity;
   public NumberParamEvent OnDamageDealt;

   public virtual void Start() {
      user = GetComponentInParent<BasicUnit>();
      if (user != null)
         affinity = GetComponentInParent<BasicUnit>().affinity;
   }

   public virtual bool Use() {
      if (CanUse()) {
         StartCoroutine(StartActions());
         foreach (AbilityCondition i in conditions)
            i.Use();
         OnUse?.Invoke();
         return true;
      }
      return false;
   }

   /// <summary>
   /// Waits add up: actions with waitTime 0.2 and 0.3 perform about 0.2 s and 0.5 s after Use.
   /// </summary>
   IEnumerator StartActions() {
      foreach (AbilityAction i in actions) {
         yield return new WaitForSeconds(i.waitTime);
         i.Perform();
      }
   }

   public virtual bool CanUse() {
      bool state = true;
      foreach (AbilityCondition i in conditions)
         if (i.CheckCondition() < 1)
            state = false;
      return state;
   }

   public virtual float CanUseState() {
      float percent = 1;
      foreach (AbilityCondition i in conditions) {
         if (i.CheckCondition() < percent) {
            percent = i.CheckCondition();
         }
      }
      return percent;
   }
}
