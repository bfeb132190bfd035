/*
 * Serializable tile entry for EnvironmentBuilder. It holds the prefab, its pool weight, its slope
 * height change, and a countdown. Reset restarts the countdown and clears both flags; Consume
 * marks the entry as already added.
 */
using UnityEngine;

[System.Serializable]
public class TileSpawnInfo
{
    public GameObject spawnedGround;
    public float remainingUntilSpawn;
    public float spawnTime;
    public float spawnAmount;
    public bool canSpawn;
    public bool alreadySpawned;
    public bool isSlope;
    public float yDifference;


    public void Tick(float time)
    {
        // canSpawn turns true on the first Tick after the countdown has reached zero or below, one
        // frame after it expires.
        if(remainingUntilSpawn <= 0)
        {
            canSpawn = true;
        }
        else
        {
            remainingUntilSpawn -= time;
        }
    }

    public void Consume()
    {
        alreadySpawned = true;
    }

    public void Reset()
    {
        remainingUntilSpawn = spawnTime;
        canSpawn = false;
        alreadySpawned = false;
    }

}
