/*
 * Copies EnemyAI and Rigidbody2D state into Animator parameters every frame and sets isDead once
 * the unit's OnDeath fires. Start fills missing body, AI and unit references from the same
 * GameObject; anim and onGroundChk must be assigned.
 */
using UnityEngine;

public class EnemyAnimationControl : MonoBehaviour {
   public Animator anim;
   public EnemyAI ai;
   public BasicUnit unit;
   public Rigidbody2D body;

   public GroundChecker onGroundChk;


   private void Start() {
      if (body == null) body = GetComponent<Rigidbody2D>();
      if (ai == null) ai = GetComponent<EnemyAI>();
      if (unit == null) unit = GetComponent<BasicUnit>();
      unit.OnDeath += Dead;
   }

   private void Update() {
      anim.SetFloat("aimAngle", ai.currentAngle);
      if(Mathf.Abs(body.velocity.x) > 0.1f) {
         anim.SetBool("isMoving", true);
      }
      else {
         anim.SetBool("isMoving", false);
      }
      // xSpeed is relative to facing: moving at -3 while facing left gives 3.
      if (ai.isFacingRight) {
         anim.SetFloat("xSpeed", body.velocity.x);
      }
      else {
         anim.SetFloat("xSpeed", -body.velocity.x);
      }
      anim.SetFloat("ySpeed", body.velocity.y);
      anim.SetBool("isFiring", ai.isAttacking);
      anim.SetBool("onGround", onGroundChk.onGround);
   }

   private void Dead() {
      anim.SetBool("isDead", true);
   }
}
