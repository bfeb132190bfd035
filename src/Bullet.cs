/*
 * Projectile that damages units of another affinity on collision or trigger contact, with an
 * optional turn toward its velocity and a pulsing height. Launch applies the initial impulses and
 * sets the pulse bounds, so pulsing only gets useful sizes after it runs. Subclasses add per-frame
 * behavior through UpdateExtension, which Update calls last.
 */
using UnityEngine;
using UnityEngine.Events;
public class Bullet : MonoBehaviour {
   [Header("Stats")]
   public Affinity affinity;
   public Damage damage;
   /// <summary>
   /// Number of extra surviving units the bullet passes through: 0 removes it on the first
   /// surviving hit, and 2 removes it on the third.
   /// </summary>
   public int penetration;
   public Vector2 launchForce;
   public float launchTorque;
   public bool autoRotate;

   [Header("Effects")]
   public bool useless;
   public bool pulsing;
   private bool shrink;

   [Header("Components")]
   public GameObject hitEffect;
   public Rigidbody2D body;

   protected float maxSize;
   protected float minSize;

   private void Awake() {
      body = GetComponent<Rigidbody2D>();
   }

   /// <summary>
   /// Only hits on a rigidbody carrying a BasicUnit of another affinity count. Damage.Apply returns
   /// false for a unit it already hit, so each unit is damaged once per bullet. If the hit kills
   /// the unit, no effect spawns and no penetration is spent.
   /// </summary>
   private void OnCollisionEnter2D(Collision2D collision) {
      if (useless)
         return;

      if (collision.rigidbody == null)
         return;

      BasicUnit otherUnit;
      if ((otherUnit = (collision.rigidbody.gameObject.GetComponent<BasicUnit>())) != null) {
         if (otherUnit.affinity == affinity)
            return;
         if (damage.Apply(otherUnit)) {
            if (!otherUnit.isDead) {
               if (hitEffect != null)
                  Instantiate(hitEffect, transform.position, transform.rotation);
               if (penetration <= 0)
                  GetComponent<ObjectDestroyer>().DestroyObject();
               else
                  penetration--;
            }
         }
      }
   }

   /// <summary>
   /// Same handling as the collision path, for trigger colliders.
   /// </summary>
   private void OnTriggerEnter2D(Collider2D collision) {
      if (useless)
         return;

      if (collision.attachedRigidbody == null)
         return;

      BasicUnit otherUnit;
      if ((otherUnit = (collision.attachedRigidbody.gameObject.GetComponent<BasicUnit>())) != null) {
         if (otherUnit.affinity == affinity)
            return;
         if (damage.Apply(otherUnit)) {
            if (!otherUnit.isDead) {
               if (hitEffect != null)
                  Instantiate(hitEffect, transform.position, transform.rotation);
               if (penetration <= 0)
                  GetComponent<ObjectDestroyer>().DestroyObject();
               else
                  penetration--;
            }
         }
      }
   }

   public virtual void Launch() {
      body.AddForce(launchForce, ForceMode2D.Impulse);
      body.AddTorque(launchTorque, ForceMode2D.Impulse);
      // Pulse bounds lie 0.2 on either side of the x scale at launch.
      minSize = transform.localScale.x - 0.2f;
      maxSize = transform.localScale.x + 0.2f;
   }

   public void Update() {
      if (autoRotate) {
         transform.right = body.velocity;
      }
      // Height changes by half a unit per second and reverses below minSize or above maxSize.
      if (pulsing && shrink) {
         transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y - (Time.deltaTime / 2), 1);
         if (transform.localScale.y < minSize) {
            shrink = false;
         }
      } else if (pulsing) {
         transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y + (Time.deltaTime / 2), 1);
         if (transform.localScale.y > maxSize) {
            shrink = true;
         }
      }
      UpdateExtension();
   }
   public virtual void UpdateExtension() { }
}
