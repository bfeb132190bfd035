/*
 * Checks the rules missions rest on, calling game objects directly as well as through Play. The
 * rules cover objectives, end-of-mission rewards, enemy behaviour, the spawner, special tiles and
 * the limits DataCarrier keeps on saved figures. Most tests start a mission, then change a figure
 * or remove the scene's own spawner so only the case at hand happens. They let time pass with
 * Play.Wait and then read fields.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The rules a level rests on: objectives, the end of a mission, enemies, tiles, saved figures.
public class LevelTests
{
    [Fact]
    public void EachObjectiveCompletesOnceWhenMet()
    {
        int completions = 0;
        foreach (string mission in new[] { "M1", "M2", "M3" })
        {
            Play.Start(mission);
            // Each mission has exactly one objective. The handler is added after the mission
            // starts, and the shared counter must end at 3, one completion per mission.
            Objective objective = PrimaryOverseer.instance.objectives.Single();
            objective.OnObjectiveComplete += () => completions++;
            // Survival is cut to 1 second, so it is unmet at 0.5 seconds but met within the 1.5
            // waited. The four kills and 100 damage to a DefeatObjective's boss meet the others.
            if (objective is SurvivalObjective survival)
                survival.requiredTime = 1;
            Play.Wait(0.5f);
            Assert.False(objective.isCompleted);
            for (int i = 0; i < 4; i++)
                PrimaryOverseer.instance.ReportKill(1);
            (objective as DefeatObjective)?.boss.TakeDamage(100);
            Play.Wait(1);
            Assert.True(objective.isCompleted);
        }
        Assert.Equal(3, completions);
    }

    [Fact]
    public void MissionEndRewardsOnlyAFirstRealCompletion()
    {
        Play.Start("M3");
        // M3 is already done (2), so a second win shows success but no bonus, no Next button and
        // no credits.
        DataCarrier.instance.SetMission("M3", 2);
        PrimaryOverseer.instance.GameOver(true);
        Play.Wait(1.5f);
        Assert.Equal("Mission Success", Play.Text("MissionTitle"));
        Assert.Null(GameObject.Find("CompletionBonus"));
        Assert.Null(GameObject.Find("NextButton"));
        Assert.Equal(0, Play.Data("credits"));

        Play.Start("M1");
        // Under the scene name Tutorial, a win leaves mission progress and credits untouched.
        PrimaryOverseer.instance.sceneName = "Tutorial";
        PrimaryOverseer.instance.GameOver(true);
        Play.Wait(1.5f);
        Assert.Equal("Mission Success", Play.Text("MissionTitle"));
        Assert.Equal(new[] { 1, 0, 0 }, new[] { Play.Data("M1"), Play.Data("M2"), Play.Data("credits") });
    }

    [Fact]
    public void EnemiesFaceTheHeroShootInRangeAndChaseOutOfIt()
    {
        Play.Start("M1");
        var spawner = Play.Find<EnemySpawner>();
        Object.Destroy(spawner.gameObject);
        BasicUnit hero = PrimaryOverseer.instance.hero;
        Play.Wait(2.5f);
        // Near sits 5 to the right of the hero and far 12 to the left. Near faces left and
        // attacks, while far faces right, holds fire and moves right toward the hero.
        EnemyAI near = Object.Instantiate(spawner.enemies[0].obj, hero.transform.position + new Vector3(5, 0), Quaternion.identity).GetComponent<EnemyAI>();
        EnemyAI far = Object.Instantiate(spawner.enemies[0].obj, hero.transform.position + new Vector3(-12, 0), Quaternion.identity).GetComponent<EnemyAI>();
        Play.Wait(0.3f);
        Assert.Equal(new[] { false, true }, new[] { near.isFacingRight, near.isAttacking });
        Assert.Equal(new[] { true, false }, new[] { far.isFacingRight, far.isAttacking });
        Assert.True(far.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.Equal(-1, near.GetComponent<EnemyFlipper>().target.transform.localScale.x);
        Play.Wait(1.5f);
        Assert.True(hero.hp < 60);
        near.unit.TakeDamage(100);
        Play.Wait(0.6f);
        // A killed enemy is destroyed within 0.6 seconds, so it compares equal to null, and one
        // kill pays 5 credits.
        Assert.True(near == null);
        Assert.Equal(new[] { 1, 5 }, new[] { PrimaryOverseer.instance.kills, PrimaryOverseer.instance.credits });
    }

    [Fact]
    public void SpawnerFillsToItsCountsFromUnlockedEnemiesAndRampsUp()
    {
        Play.Start("M1");
        var scene = Play.Find<EnemySpawner>();
        GameObject enemy = scene.enemies[0].obj, locked = Object.Instantiate(enemy, Vector3.zero, Quaternion.identity, enemy.transform.parent);
        locked.name = "Locked";
        Object.Destroy(scene.gameObject);
        // The locked enemy needs 1000 seconds to unlock, so only copies of the first enemy appear,
        // as their names show.
        var spawner = new GameObject("Spawner").AddComponent<EnemySpawner>();
        spawner.spawnLocations.Add(new GameObject("Spot").transform);
        spawner.spawnLocations[0].position = new Vector3(10, 2);
        spawner.enemies.Add(new EnemyData { obj = enemy, amount = 1 });
        spawner.enemies.Add(new EnemyData { obj = locked, amount = 5, unlockTime = 1000 });
        spawner.enemyTransform = spawner.transform;
        spawner.spawnRate = 3;
        spawner.hyperSpawnRate = spawner.minSpawnRate = 1;
        spawner.minAmount = 1;
        spawner.maxAmount = 2;
        spawner.rampingSpawn = spawner.countIncrease = true;
        spawner.rampUpAmount = 0.5f;
        spawner.rampUpInterval = 1;
        Play.Wait(1.1f);
        Assert.Equal(1, spawner.enemyCount);
        Play.Wait(1.5f);
        // The rate falls 0.5 per 1-second interval, from 3 to 2 by 2.6 seconds. By 8.6 seconds it
        // rests at the minimum of 1, and the count has grown to the maximum of 2. Die takes a unit
        // off the count at once.
        Assert.Equal(new[] { 1f, 2f }, new[] { spawner.enemyCount, spawner.spawnRate });
        Play.Wait(6);
        Assert.Equal(new[] { 2f, 1f }, new[] { spawner.enemyCount, spawner.spawnRate });
        Assert.All(spawner.GetComponentsInChildren<EnemyAI>(), e => Assert.Equal("Enemy(Clone)", e.name));
        spawner.GetComponentsInChildren<BasicUnit>()[0].Die();
        Assert.Equal(1, spawner.enemyCount);
    }

    [Fact]
    public void SpecialTilesJoinThePoolWhenDueAndWaitAgainOnceBuilt()
    {
        Play.Start("M1");
        TileSpawnInfo special = Play.Find<EnvironmentBuilder>().specialBlocks.Single();
        Play.Wait(2.5f);
        // At 2.5 seconds the special tile is not yet in the pool, and the loop below waits up to
        // 20 seconds for its PickupTile copy.
        Assert.DoesNotContain(special, Play.Find<EnvironmentBuilder>().spawningPool);
        Play.Wait(1);
        Assert.True(special.alreadySpawned || Object.FindObjectsOfType<WorldTile>().Any(t => t.name == "PickupTile(Clone)"));
        for (int i = 0; i < 200 && !Object.FindObjectsOfType<WorldTile>().Any(t => t.name == "PickupTile(Clone)"); i++)
            Play.Wait(0.1f);
        // Once the tile is built, both flags are cleared, its countdown resets to 8, and its
        // pickups exist.
        Assert.Equal(new[] { false, false }, new[] { special.canSpawn, special.alreadySpawned });
        Assert.Equal(8, special.remainingUntilSpawn, 0);
        Assert.True(Object.FindObjectsOfType<HealthPickup>().Length + Object.FindObjectsOfType<ResourcePickup>().Length > 0);
    }

    [Fact]
    public void SavedFiguresKeepTheirLimits()
    {
        Play.Start();
        DataCarrier data = DataCarrier.instance;
        // Spending more than is held is refused, while spending exactly all of it is allowed.
        // Adding beyond the top level keeps MaxLevel.
        Assert.False(data.UseCurrency("credits", 1));
        data.AddCurrency("credits", 5);
        Assert.True(data.UseCurrency("credits", 5));
        data.upgradesD["rocket"].data = Scenes.MaxLevel;
        data.AddUpgrade("rocket", 1);
        // SetHigh takes only a larger value and stores whole seconds, so 9.9 becomes 9, and
        // AddHigh then makes it 12.
        Assert.True(data.SetHigh("endless", 9.9f));
        Assert.False(data.SetHigh("endless", 9.5f));
        Assert.Equal(9, Play.Data("endless"));
        data.AddHigh("endless", 3);
        Assert.Equal(new[] { 0, Scenes.MaxLevel, 12 }, new[] { "credits", "rocket", "endless" }.Select(Play.Data));
        // Times show as minutes:seconds.hundredths, so 65.5 seconds reads 1:05.50 and 600 reads
        // 10:00.00.
        Assert.Equal(new[] { "1:05.50", "0:05.25", "10:00.00" }, new[] { 65.5f, 5.25f, 600f }.Select(FloatToTimeString.Convert));
    }
}
