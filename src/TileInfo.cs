/*
 * Serializable pairing of spawn-point transforms with the prefabs that may be placed at them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TileInfo
{
    public List<Transform> spawnPositions;
    public List<GameObject> possibleSpawnedItems;
}
