/*
 * Plays the player's feedback: booster particles and sound on each jump, a random hurt clip on
 * each damage event, and the death clip on death.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerVx : MonoBehaviour {
   public BasicUnit player;
   public Locomotor motor;
   public ParticleSystem booster1;
   public ParticleSystem booster2;
   public AudioClip boosterSound;
   public AudioSource soundPlayer;

   public List<AudioClip> hurtSounds;
   public AudioClip deathSound;

   private void Start() {
      motor.OnJump += JumpSparks;
      player.OnTakeDamage += HurtSounds;
      player.OnDeath += DeathSound;
   }

   void JumpSparks() {
      booster1.Play();
      booster2.Play();
      soundPlayer.PlayOneShot(boosterSound);
   }

   void HurtSounds(float damage) {
      // The integer Random.Range excludes its upper bound, so every index it returns is valid; an
      // empty list fails.
      soundPlayer.PlayOneShot(hurtSounds[Random.Range(0, hurtSounds.Count)]);
   }

   void DeathSound() {
      soundPlayer.PlayOneShot(deathSound);
   }
}
