/*
 * Fires singleLaunch projectileAmount times, waiting launchInterval after each. It sets
 * directionReference by cycling through directionalRefs, so 5 shots over 2 refs use 0, 1, 0, 1, 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiLaunchProjectileAction : AbilityAction {
   public LaunchProjectileAction singleLaunch;
   public int projectileAmount;
   public float launchInterval;

   public List<Transform> directionalRefs;

   public override void Perform() {
      StartCoroutine(LaunchProjectiles());
   }

   IEnumerator LaunchProjectiles() {
      for (int i = 0; i < projectileAmount; i++) {
         // An empty directionalRefs list makes the modulo throw.
         singleLaunch.directionReference = directionalRefs[i % directionalRefs.Count];
         singleLaunch.Perform();
         yield return new WaitForSeconds(launchInterval);
      }
   }
}
