/*
 * Bullet that, after retargetDelay seconds, picks the nearest living enemy within trackingRadius
 * that it has not hit yet and redirects toward it. Steering is a single reset: when the target
 * changes, velocity is zeroed and one impulse of thrust is applied along the direction captured at
 * retarget time.
 */
using UnityEngine;
using UnityEngine.Events;

public class HomingBullet : Bullet {
   public float trackingRadius;
   public float turningTorque;
   public float thrust;
   public BasicUnit target;
   public BasicUnit previousTarget;
   public Vector3 targetVector;
   public float retargetDelay;
   public float retargetRange;

   public override void Launch() {
      body.AddForce(launchForce, ForceMode2D.Impulse);
      body.AddTorque(launchTorque, ForceMode2D.Impulse);
      minSize = transform.localScale.x - 0.2f;
      maxSize = transform.localScale.x + 0.2f;
   }

   /// <summary>
   /// A candidate needs a rigidbody with a BasicUnit of another affinity that is alive and absent
   /// from damage.hitTargets; the closest one wins. If none qualifies, target keeps its previous
   /// value.
   /// </summary>
   void Retarget() {
      float distance = Mathf.Infinity;
      foreach (Collider2D objs in Physics2D.OverlapCircleAll(transform.position, trackingRadius)) {
         if (objs.attachedRigidbody != null && objs.attachedRigidbody.GetComponent<BasicUnit>() != null) {
            if (Vector2.Distance(objs.attachedRigidbody.transform.position, transform.position) < distance 
               && objs.attachedRigidbody.GetComponent<BasicUnit>().affinity != this.affinity && !objs.attachedRigidbody.GetComponent<BasicUnit>().isDead
               && !damage.hitTargets.Contains(objs.attachedRigidbody.GetComponent<BasicUnit>())) {
               distance = Vector2.Distance(objs.attachedRigidbody.transform.position, transform.position);
               target = objs.attachedRigidbody.GetComponent<BasicUnit>();
            }
         }
      }
      if (target != null) {
         targetVector = (target.transform.position - transform.position).normalized;
      }
   }
   public override void UpdateExtension() {
      if (retargetDelay > 0) {
         retargetDelay -= Time.deltaTime;
         return;
      }
      if (target == null)
         Retarget();
      if (target == null)
         return;
      // A target that is dead, already hit or beyond retargetRange triggers a new search.
      if (target.isDead || damage.hitTargets.Contains(target)
         || Vector2.Distance(transform.position, target.transform.position) > retargetRange)
         Retarget();

      if (target != previousTarget) {
         body.velocity = Vector2.zero;
         body.AddForce(thrust * targetVector, ForceMode2D.Impulse);
         previousTarget = target;
      }
   }
}
