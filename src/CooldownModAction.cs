/*
 * Scales a CooldownCondition's cooldown by modifier for duration seconds, showing modEffect
 * meanwhile, then restores the value saved in Perform.
 */
using UnityEngine;

public class CooldownModAction : AbilityAction {
   [Header("Components")]
   public CooldownCondition target;
   public AudioSource soundPlayer;
   public AudioClip activationSound;
   public ParticleSystem activationEffect;
   public GameObject modEffect;
   [Header("Stats")]
   public float modifier;
   public float duration;
   private float originalValue;

   public override void Perform() {
      modEffect.SetActive(true);
      originalValue = target.cooldown;
      // A modifier of 0.5 on a cooldown of 4 gives 2. Only cooldown changes, so a countdown
      // already running keeps its remaining time.
      target.cooldown = originalValue * modifier;
      if (activationEffect != null)
         activationEffect.Play();
      if (soundPlayer != null && activationSound != null)
         soundPlayer.PlayOneShot(activationSound);
      Invoke(nameof(Deactivate), duration);
   }

   void Deactivate() {
      modEffect.SetActive(false);
      target.cooldown = originalValue;
   }
}
