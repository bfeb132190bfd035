/*
 * Keeps a unit's health and side: TakeDamage ignores dead or invulnerable units, fires
 * OnTakeDamage and calls Die at zero or below; Die acts once and, for enemies, reports kill points
 * and credits to the PrimaryOverseer instance before OnDeath.
 */
using UnityEngine;

public class BasicUnit : MonoBehaviour, LinkableStat {
   [Header("Stats")]
   public float hp;
   public float maxHp;
   public Affinity affinity;
   public bool isDead;
   public bool isInvulnerable;
   [Header("Rewards")]
   public float killPoints;
   public int credits;

   public SimpleEvent OnDeath;
   public NumberParamEvent OnTakeDamage;

   public void TakeDamage(float damage) {
      if (isDead || isInvulnerable)
         return;
      hp -= damage;
      OnTakeDamage?.Invoke(damage);
      if (hp <= 0)
         Die();
   }

   public void GainHealth(float amount) {
      // Healing is capped: with hp 55, maxHp 60 and amount 20, the result is 60.
      hp = Mathf.Min(hp + amount, maxHp);
   }

   public void Die() {
      if (isDead)
         return;
      isDead = true;
      if (affinity == Affinity.Enemy && PrimaryOverseer.instance != null) {
         PrimaryOverseer.instance.ReportKill(killPoints);
         PrimaryOverseer.instance.AddCredits(credits);
      }
      OnDeath?.Invoke();
   }

   public float GetMaxStat(int statId) {
      return maxHp;
   }

   public float GetStat(int statId) {
      return hp;
   }
}
