/*
 * Serializable damage payload that hits each BasicUnit at most once, reporting the amount dealt,
 * applying the damage and pushing the target with an impulse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Damage {
   public float damage;
   public Vector2 hitForce;
   public List<BasicUnit> hitTargets = new List<BasicUnit>();
   public NumberParamEvent OnDealDamage;

   public Damage(float amount, Vector2 hitForce) {
      damage = amount;
      this.hitForce = hitForce;
   }

   /// <summary>
   /// The reported amount is capped at the target's hp: hp 3 against damage 10 reports 3, while
   /// TakeDamage still receives 10. A repeat target returns false.
   /// </summary>
   public bool Apply(BasicUnit target) {
      if (!hitTargets.Contains(target)) {
         if (OnDealDamage != null) {
            if (target.hp < damage) {
               OnDealDamage.Invoke(target.hp);
            }
            else {
               OnDealDamage.Invoke(damage);
            }
         }
         target.TakeDamage(damage);
         if (target.GetComponent<Rigidbody2D>() != null)
            target.GetComponent<Rigidbody2D>().AddForce(hitForce, ForceMode2D.Impulse);
         hitTargets.Add(target);
         return true;
      }
      return false;
   }
}
