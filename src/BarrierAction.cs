/*
 * Ability action that raises a shield object for a set time. Perform shows the shield, grows it
 * from initialScale to activeScale, plays the optional effect and sound, and schedules Deactivate,
 * which shrinks the shield back and hides it. DamageTaken only forwards an amount to
 * OnDamageTaken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class BarrierAction : AbilityAction {
   [Header("Components")]
   public GameObject shield;
   public AudioSource soundPlayer;
   public AudioClip activationSound;
   public ParticleSystem activationEffect;
   [Header("Stats")]
   public float duration;
   public Vector3 initialScale;
   public Vector3 activeScale;
   public float scaleDuration;
   public NumberParamEvent OnDamageTaken;

   private void Start() {

   }

   public void DamageTaken(float damage) {
      OnDamageTaken?.Invoke(damage);
   }

   public override void Perform() {
      StartCoroutine(ScaleUpShield());
      if (activationEffect != null)
         activationEffect.Play();
      if (soundPlayer != null && activationSound != null)
         soundPlayer.PlayOneShot(activationSound);
      // The duration is counted from Perform, so it includes the scale-up time.
      Invoke(nameof(Deactivate), duration);
   }

   /// <summary>
   /// Grows in 0.02 s steps: with scaleDuration 0.1 the shield reaches activeScale after five
   /// steps, and Lerp clamps any overshoot.
   /// </summary>
   IEnumerator ScaleUpShield() {
      shield.SetActive(true);
      float t = 0;
      while (t < scaleDuration) {
         t += 0.02f;
         shield.transform.localScale = Vector3.Lerp(initialScale, activeScale, t / scaleDuration);
         yield return new WaitForSeconds(0.02f);
      }
   }

   public void Deactivate() {
      StartCoroutine(ScaleDownShield());
   }

   IEnumerator ScaleDownShield() {
      float t = 0;
      while (t < scaleDuration) {
         t += 0.02f;
         shield.transform.localScale = Vector3.Lerp(activeScale, initialScale, t / scaleDuration);
         yield return new WaitForSeconds(0.02f);
      }
      shield.SetActive(false);
   }
}
