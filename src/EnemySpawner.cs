/*
 * Spawns enemies at random spawn points on a timer, keeping the live count between minAmount and
 * maxAmount. Enemies are drawn without replacement from a pool that holds each unlocked
 * EnemyData's prefab amount times, and the pool is refilled when it runs empty. Each spawned
 * unit's OnDeath lowers enemyCount. With rampingSpawn on, timers build up, and with countIncrease
 * on, those timers periodically raise the count limits and shorten spawnRate.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    //Vars
    public List<Transform> spawnLocations;
    public float spawnRate;
    public float minSpawnRate;
    public float hyperSpawnRate = 0.5f;
    public int minAmount;
    public int enemyCount;
    public int maxAmount;
    [Header("Ramp-Up")]
    public bool rampingSpawn;
    public float rampUpAmount;
    public float rampUpInterval;
    public bool countIncrease;
    public int maxIncreaseAmount;
    public int maxIncreaseLimit;
    public int minIncreaseAmount;
    public int minIncreaseLimit;
    public float minIncreaseInterval;
    public float maxIncreaseInterval;

    private float realSpawnRate;
    private float spawnTime;
    /// <summary>
    /// Each prefab appears once per unit of its weight. Amounts of 3 and 1 give those two enemies a
    /// 3 to 1 share over one full pool cycle.
    /// </summary>
    private List<GameObject> spawningPool = new List<GameObject>();
    private float minIncreaseCtr;
    private float maxIncreaseCtr;
    private float rateRampCtr;

    public List<EnemyData> enemies;
    public Transform enemyTransform;

    private void Awake()
    {
        
    }

    void Start()
    {
        BuildPool();
        realSpawnRate = spawnRate;
    }

    public void SpawnRandomEnemy(Vector2 location)
    {
        if(spawningPool.Count == 0)
        {
            BuildPool();
        }

        // A rebuilt pool can still be empty when no enemy's unlockTime has passed yet.
        if(spawningPool.Count == 0)
        {
            return;
        }
        
        int poolIndex = Random.Range(0, spawningPool.Count);

        GameObject target = Instantiate(spawningPool[poolIndex], location, Quaternion.identity, enemyTransform);

        enemyCount++;

        target.GetComponent<BasicUnit>().OnDeath += RemoveCount;

        spawningPool.RemoveAt(poolIndex);
    }

    private void RemoveCount()
    {
        enemyCount--;
    }

    private void BuildPool()
    {
        foreach (EnemyData item in enemies)
        {
            // The comparison is strictly greater, so an unlockTime of 0 counts only once gameTime
            // has moved past 0. Unlocks are checked only on a rebuild, so a newly unlocked type
            // waits until the current pool is used up.
            if(PrimaryOverseer.instance.gameTime > item.unlockTime)
            {
                for (int i = 0; i < item.amount; i++)
                {
                    spawningPool.Add(item.obj);
                }
            }
        }
    }

    void Update()
    {
        // At maxAmount the timer stops advancing. Below minAmount the shorter hyperSpawnRate is
        // used so the field refills quickly.
        if (enemyCount < maxAmount)
        {
            if(enemyCount < minAmount)
            {
                realSpawnRate = hyperSpawnRate;
            }
            else
            {
                realSpawnRate = spawnRate;
            }

            spawnTime += Time.deltaTime; //Timer

            if (spawnTime > realSpawnRate)
            {
                //Spawn
                int ranLocation = Random.Range(0, spawnLocations.Count);
                SpawnRandomEnemy(spawnLocations[ranLocation].position);

                // The timer resets to 0 rather than subtracting the interval, so any time beyond
                // the interval is discarded.
                spawnTime = 0; //Reset
            }
        }

        //Ramp up
        if(rampingSpawn)
        {
            // Each counter runs only while its value is still short of its limit.
            if(minAmount < minIncreaseLimit)
            {
                minIncreaseCtr += Time.deltaTime;
            }

            if(maxAmount < maxIncreaseLimit)
            {
                maxIncreaseCtr += Time.deltaTime;
            }

            if(spawnRate > minSpawnRate)
            {
                rateRampCtr += Time.deltaTime;
            }
        }

        // The built-up counters become changes only when countIncrease is set. Each counter resets
        // when it fires, so with minIncreaseInterval 10, minAmount rises by minIncreaseAmount
        // about every 10 seconds of ramping.
        if(countIncrease)
        {
            if(minIncreaseCtr > minIncreaseInterval)
            {
                minAmount += minIncreaseAmount;
                minIncreaseCtr = 0;
            }

            if(maxIncreaseCtr > maxIncreaseInterval)
            {
                maxAmount += maxIncreaseAmount;
                maxIncreaseCtr = 0;
            }

            if(rateRampCtr > rampUpInterval)
            {
                spawnRate -= rampUpAmount;
                rateRampCtr = 0;
            }
        }
    }
}
