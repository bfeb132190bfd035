/*
 * Keeps up to maxCount copies of spawnItem alive, spawning one per frame at spawnPos.
 */
using UnityEngine;

public class DecorSpawner : MonoBehaviour
{
   public Transform spawnTransform;
   public Transform spawnPos;

   public GameObject spawnItem;
   public int spawnCount;
   public int maxCount;

   private void Update() {
      if(spawnCount < maxCount) {
         var spawned = Instantiate(spawnItem, spawnPos.position, Quaternion.identity, spawnTransform);
         spawnCount++;
         // spawnItem needs a BasicUnit, whose death lowers the count so the copy gets replaced.
         spawned.GetComponent<BasicUnit>().OnDeath += RemoveCount;
      }
   }

   void RemoveCount() {
      spawnCount--;
   }
}
