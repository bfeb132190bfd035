/*
 * Each frame, a living enemy faces the hero, takes the angle to it on its facing side, and uses
 * its weapon if the hero is alive and within attackRange, or else walks toward it. With the hero 3
 * right and 3 up, the angle is 45.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour {
   [Header("Components")]
   public BasicUnit unit;
   public Locomotor motor;
   public Ability weapon;
   [Header("Stats")]
   public float attackRange;
   [Header("States")]
   public bool isFacingRight;
   public float currentAngle;
   public bool isAttacking;

   private void Update() {
      if (unit.isDead)
         return;
      BasicUnit hero = PrimaryOverseer.instance.hero;
      Vector2 toHero = hero.transform.position - transform.position;
      isFacingRight = toHero.x >= 0;
      currentAngle = Mathf.Atan2(toHero.y, Mathf.Abs(toHero.x)) * Mathf.Rad2Deg;
      isAttacking = !hero.isDead && toHero.magnitude <= attackRange;
      if (isAttacking)
         weapon.Use();
      else
         motor.MoveTo(hero.transform.position);
   }
}
