/*
 * Aims and fires from the shoot joystick each frame it is dragged, and forwards jump, power and
 * drop to its components.
 */
using UnityEngine;

public class PlayerUnitController : MonoBehaviour {
   [Header("Components")]
   public Ability gun;
   public Ability power;
   public Locomotor motor;
   public Joystick shootstick;
   [Header("States")]
   public bool isFacingRight = true;
   public float firingAngle;

   private void Update() {
      if (shootstick.isDragged) {
         isFacingRight = shootstick.direction.x >= 0;
         // Abs of x keeps the angle within -90..90; direction (-1, 1) gives 45 facing left.
         firingAngle = Mathf.Atan2(shootstick.direction.y, Mathf.Abs(shootstick.direction.x)) * Mathf.Rad2Deg;
         gun.Use();
      }
   }

   public void Jump() {
      motor.Jump();
   }

   public void UsePower() {
      power.Use();
   }

   public void Drop() {
      motor.GroundPhase();
   }
}
