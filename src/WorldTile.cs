/*
 * Populates a tile once at start. For each TileInfo and each of its spawn positions, it
 * instantiates one item chosen at random from possibleSpawnedItems, parented to the tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldTile : MonoBehaviour {
   [Header("Stats")]
   public float length = 4;
   public List<Transform> dynamicSpawns;
   public List<TileInfo> staticSpawns;

   private void Start() {
      if (staticSpawns != null) {
         foreach (TileInfo i in staticSpawns) {
            foreach (Transform j in i.spawnPositions) {
               Instantiate(i.possibleSpawnedItems[Random.Range(0, i.possibleSpawnedItems.Count)], j.position, Quaternion.identity, transform);
            }
         }
      }
   }
}
