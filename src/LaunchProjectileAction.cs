/*
 * Ability action that spawns one projectile under the scene's Projectiles object and gives it the
 * owner's affinity. It can aim the projectile away from directionReference, then launches it and
 * adds bonus damage. Damage the projectile reports is passed on through OnDamageDealt.
 */
using UnityEngine;
using UnityEngine.Events;

public class LaunchProjectileAction : AbilityAction {
   [Header("Components")]
   public GameObject projectile;
   public Affinity projectileAffinity;
   public AudioSource soundPlayer;
   public AudioClip launchSound;
   public ParticleSystem launchEffect;
   [Header("Stats")]
   public Vector2 pushBackForce;
   public float projectileDecayTime;
   public float initRotation;

   [Space]
   public bool directionalFire;
   public Transform directionReference;
   public float directionalForce;

   [Space]
   public float bonusDamage;
   [Header("Auto-Acquired")]
   public Transform projectileContainer;
   public NumberParamEvent OnDamageDealt;

   private void Awake() {
      // Requires a GameObject named Projectiles in the scene.
      projectileContainer = GameObject.Find("Projectiles").transform;
   }

   private void Start() {
      // Requires a BasicUnit on this object or a parent.
      projectileAffinity = GetComponentInParent<BasicUnit>().affinity;
   }

   public void DamageDealt(float damage) {
      if (OnDamageDealt != null)
         OnDamageDealt.Invoke(damage);
   }

   public override void Perform() {
      Bullet newBullet = Instantiate(projectile, transform.position, Quaternion.Euler(0, 0, initRotation), projectileContainer).GetComponent<Bullet>();
      newBullet.affinity = projectileAffinity;
      if (directionalFire) {
         // Direction runs from directionReference to this transform: with the reference one unit
         // to the left, the bullet is pushed right with directionalForce.
         newBullet.launchForce = (transform.position - directionReference.position).normalized * directionalForce;
      }
      newBullet.Launch();
      newBullet.damage.OnDealDamage += DamageDealt;
      // Each shot is a new instance, so bonusDamage is added once per projectile.
      newBullet.damage.damage += bonusDamage;
      newBullet.GetComponent<ObjectDestroyer>().autoDestroy = projectileDecayTime;
      if (launchEffect != null)
         launchEffect.Play();
      if (soundPlayer != null && launchSound != null)
         soundPlayer.PlayOneShot(launchSound);
   }
}
