/*
 * Feeds PlayerUnitController and Rigidbody2D state into Animator parameters every frame. It sets
 * isDead on death and fires the usePower trigger whenever any listed Ability is used. Start fills
 * missing references from the same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimationControl : MonoBehaviour {
   public Animator anim;
   public PlayerUnitController uc;
   public BasicUnit unit;
   public Rigidbody2D body;

   public GroundChecker onGroundChk;

   public List<Ability> abilities;


   private void Start() {
      if (body == null) body = GetComponent<Rigidbody2D>();
      if (uc == null) uc = GetComponent<PlayerUnitController>();
      if (unit == null) unit = GetComponent<BasicUnit>();
      unit.OnDeath += Dead;
      abilities.ForEach(t => {
         t.OnUse += UsePower;
      });
   }

   private void Update() {
      anim.SetFloat("aimAngle", uc.firingAngle);
      if(Mathf.Abs(body.velocity.x) > 0.1f) {
         anim.SetBool("isMoving", true);
      }
      else {
         anim.SetBool("isMoving", false);
      }
      // xSpeed is measured along the facing direction, so its sign separates forward from backward
      // movement.
      if (uc.isFacingRight) {
         anim.SetFloat("xSpeed", body.velocity.x);
      }
      else {
         anim.SetFloat("xSpeed", -body.velocity.x);
      }
      anim.SetFloat("ySpeed", body.velocity.y);
      // Firing follows whether the shoot stick is being dragged, not whether a shot happened.
      anim.SetBool("isFiring", uc.shootstick.isDragged);
      anim.SetBool("onGround", onGroundChk.onGround);
   }

   private void Dead() {
      anim.SetBool("isDead", true);
   }

   private void UsePower() {
      
      anim.SetTrigger("usePower");
   }
}
