/*
 * Gate that becomes ready once a cooldown timer, started by Use, has counted down to zero.
 */
using UnityEngine;
using UnityEngine.Events;
public class CooldownCondition : AbilityCondition {
   [Header("Cooldown Stats")]
   public float cooldown;
   [Header("States")]
   public float currentCd;
   

   private void Update() {
      if (currentCd > 0)
         currentCd -= Time.deltaTime;
      else
         currentCd = 0;
   }

   /// <summary>
   /// Fraction of the cooldown elapsed: a cooldown of 2 with 0.5 left gives 0.75.
   /// </summary>
   public override float CheckCondition() {
      return 1 - (currentCd / cooldown);
   }

   public override void Use() {
      currentCd = cooldown;
   }
}
