/*
 * Builds the ground ahead of a tracker. Each time the tracker passes lastSpawnX, a tile drawn
 * without replacement from spawningPool is placed there, optionally at a random height and
 * followed by a random gap. The placed tile's length sets how far the next spawn point moves.
 * Special blocks count down every frame and, once ready, add their copies to the pool a single
 * time. Slope tiles shift every later tile through yModifier.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentBuilder : MonoBehaviour
{
    //Variables
    [Header("Environment")]
    [Tooltip("Spawned environment blocks")]
    public List<TileSpawnInfo> blocks;
    public List<TileSpawnInfo> specialBlocks;
    public List<TileSpawnInfo> spawningPool;
    [Tooltip("Size of last spawned block")]
    public float blockSize;

    [Header("Components")]
    public Transform trackerPosition;
    public Transform environmentTransform;
    public GameObject coin;

    [Header("Stats")]
    public float lastSpawnX;
    public float lastSpawnY;
    public float minGround;
    public float maxGround;
    public bool randomHeights;
    public float minGap;
    public float maxGap;
    public bool randomGaps;
    public float lastSpawnGap;
    public float yModifier;

    //Calls
    void Update()
    {
        if(trackerPosition.position.x > lastSpawnX)
        {
            float gap = 0;
            // Without randomHeights every tile sits at minGround, and without randomGaps the tiles
            // touch.
            float height = minGround;

            if(randomHeights)
            {
                height = Random.Range(minGround, maxGround);
            }

            if(randomGaps)
            {
                gap = Random.Range(minGap, maxGap);
            }

            SpawnTile(new Vector2(lastSpawnX, height + yModifier));
            lastSpawnGap = gap;
            // SpawnTile has already set blockSize to the new tile's length. With lastSpawnX 10, a
            // length of 8 and a gap of 2, the next tile goes at 20.
            lastSpawnX = lastSpawnX + blockSize + gap;
            lastSpawnY = height;
        }

        foreach (TileSpawnInfo spcBlock in specialBlocks)
        {
            spcBlock.Tick(Time.deltaTime);

            // alreadySpawned stops repeated adds while canSpawn stays true. Both flags are cleared
            // only when this block is drawn and Reset.
            if(spcBlock.canSpawn && !spcBlock.alreadySpawned)
            {
                // spawnAmount is a float, so a value of 2.5 adds 3 copies.
                for (int i = 0; i < spcBlock.spawnAmount; i++)
                {
                    spawningPool.Add(spcBlock);
                }
                spcBlock.Consume();
            }
        }
    }

    public void SpawnTile(Vector2 position)
    {
        if(spawningPool.Count == 0)
        {
            BuildPool();
        }

        int ranIndex = Random.Range(0, spawningPool.Count);

        TileSpawnInfo spawnInfo = spawningPool[ranIndex];

        // Drawing a block restarts its countdown, so a special block is offered again only
        // spawnTime seconds after it was last placed.
        spawnInfo.Reset();

        spawningPool.RemoveAt(ranIndex);

        GameObject spawnedTile = Instantiate(spawnInfo.spawnedGround, position, Quaternion.identity, environmentTransform);

        foreach (Transform item in spawnedTile.GetComponent<WorldTile>().dynamicSpawns)
        {
            
        }

        blockSize = spawnedTile.GetComponent<WorldTile>().length;
        // yDifference adds up over time. After a slope with yDifference 1.5, every later tile sits
        // 1.5 higher.
        yModifier += spawnInfo.yDifference;
    }

    private void BuildPool()
    {
        foreach (TileSpawnInfo item in blocks)
        {
            for (int i = 0; i < item.spawnAmount; i++)
            {
                spawningPool.Add(item);
            }
        }
    }
}
