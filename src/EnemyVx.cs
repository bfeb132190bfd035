/*
 * Plays both booster particle systems and the booster sound each time the Locomotor raises OnJump.
 */
using UnityEngine;

public class EnemyVx : MonoBehaviour
{
   public Locomotor motor;
   public ParticleSystem booster1;
   public ParticleSystem booster2;
   public AudioClip boosterSound;
   public AudioSource soundPlayer;

   private void Start() {
      motor.OnJump += JumpSparks;
   }

   void JumpSparks() {
      booster1.Play();
      booster2.Play();
      soundPlayer.PlayOneShot(boosterSound);
   }
}
