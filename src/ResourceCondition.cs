/*
 * Gate that is ready when a UnitResource holds requiredResource, so 15 of 30 gives 0.5. Use spends
 * that amount.
 */
using UnityEngine;
using UnityEngine.Events;
public class ResourceCondition : AbilityCondition {
   public UnitResource resource;
   public float requiredResource;

   public override float CheckCondition() {
      return resource.amount / requiredResource;
   }

   public override void Use() {
      resource.UseResource(requiredResource);
   }
}
