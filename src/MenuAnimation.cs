/*
 * Drives a menu showcase in which aimAngle sweeps between about -10 and 10 at 10 per second.
 * shoot.Use is tried every frame, and its conditions decide when it actually fires. Start fixes
 * the firing and grounded flags and runs upgrade.Setup.
 */
using UnityEngine;

public class MenuAnimation : MonoBehaviour {
   public Animator anim;
   public Ability shoot;
   public PlayerUpgrader upgrade;

   bool up = true;
   float angle;

   void Start() {
      anim.SetFloat("aimAngle", 0);
      anim.SetBool("isFiring", true);
      anim.SetBool("onGround", true);
      upgrade.Setup();
   }
   void Update() {
      if (up)
         angle += 10 * Time.deltaTime;
      else
         angle -= 10 * Time.deltaTime;
      if (angle < -10)
         up = true;
      if (angle > 10)
         up = false;
      anim.SetFloat("aimAngle", angle);
      shoot.Use();
   }
}
