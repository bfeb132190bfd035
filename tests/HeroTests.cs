/*
 * Drives the hero through scenes built by the start program and checks what its controls, powers
 * and upgrades do. Play starts scenes, sends clicks and drags, and lets time pass, and each check
 * then reads components straight from the scene. Level prepares a mission with a chosen power and
 * upgrade levels and removes its enemy spawner. Enemy then places copies of the enemy that Level
 * kept, so it relies on Level having run earlier in the same test.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The hero's controls, powers and upgraded figures, in a level as the start program builds it.
public class HeroTests
{
    static BasicUnit Hero => PrimaryOverseer.instance.hero;
    /// <summary>
    /// Static, so it holds whichever enemy the last Level call found; it is read before that
    /// spawner is destroyed.
    /// </summary>
    static GameObject enemyPrefab;

    // A mission started with these upgrade levels (health, firerate, damage, shield, boost, rocket).
    static PlayerUpgrader Level(string power, params int[] levels)
    {
        Play.Start();
        DataCarrier.instance.EquipItem("power", power);
        for (int i = 0; i < levels.Length; i++)
            DataCarrier.instance.AddUpgrade(Scenes.Upgrades[i], levels[i]);
        SceneChanger.instance.LoadScene("M1");
        // The power and upgrades are saved after the menu starts and before the mission loads, so
        // the mission is built with them. The two frames let the mission start before its objects
        // are looked up.
        Play.Wait(2 * Program.Frame);
        enemyPrefab = Play.Find<EnemySpawner>().enemies[0].obj;
        Object.Destroy(Play.Find<EnemySpawner>().gameObject);
        return Play.Find<PlayerUpgrader>();
    }

    static EnemyAI Enemy(float x, float y) => Object.Instantiate(enemyPrefab, Hero.transform.position + new Vector3(x, y), Quaternion.identity).GetComponent<EnemyAI>();

    [Fact]
    public void HeroDropsThroughPlatformsJumpsAndFacesWhereItAims()
    {
        Play.Start("M1");
        Locomotor motor = Hero.GetComponent<Locomotor>();
        Play.Run("click", "Hero", "Drop");
        Assert.False(motor.groundCollider.isTrigger);
        Play.Wait(1);
        Assert.True(motor.grndChk.onPlatform);
        // The first Drop, made before the hero stands on a platform, leaves the collider solid. On
        // a platform, Drop makes it a trigger so the hero falls through, and within a second it is
        // solid again at height 0.
        Play.Run("click", "Hero", "Drop");
        Assert.True(motor.groundCollider.isTrigger);
        Play.Wait(1);
        Assert.False(motor.groundCollider.isTrigger);
        Assert.Equal(0, Hero.transform.position.y, 1);
        Play.Run("click", "Hero", "Drop");
        Assert.False(motor.groundCollider.isTrigger);

        Play.Run("click", "Hero", "Jump");
        float rising = Hero.GetComponent<Rigidbody2D>().velocity.y;
        Assert.True(rising > 5);
        Play.Run("click", "Hero", "Jump");
        Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.y < rising);

        // A drag up and to the left (x -1, y 1) turns the hero left with a firing angle of 45, not
        // 135, so the angle is taken from the side it faces. The body flips to x scale -1 and the
        // camera offset becomes -3.
        Play.Run("drag", "ShootStick", "-1", "1");
        var control = Hero.GetComponent<PlayerUnitController>();
        Assert.False(control.isFacingRight);
        Assert.Equal(45, control.firingAngle, 1);
        Assert.Equal(-1, Play.Find<PlayerFlipper>().target.transform.localScale.x);
        Assert.Equal(-3, Play.Find<CameraFollow>().offset.x);
        Assert.All(Object.FindObjectsOfType<Bullet>().Where(b => b.affinity == Affinity.Player), b => Assert.True(b.body.velocity.x < 0));
        Play.Run("release", "ShootStick");
        Play.Wait(2.1f);
        Assert.DoesNotContain(Object.FindObjectsOfType<Bullet>(), b => b.affinity == Affinity.Player);
    }

    [Fact]
    public void UpgradesSetTheHerosFigures()
    {
        PlayerUpgrader upgrader = Level("rocket", 3, 4, 2, 1, 1, 2);
        Play.Wait(0.1f);
        // Health level 3 gives 90 hit points, against the 60 seen without upgrades in the other
        // tests. The hero starts full, so the bar's x scale is 1.
        Assert.Equal(new[] { 90f, 90f }, new[] { Hero.maxHp, Hero.hp });
        Assert.Equal(1, Play.Find<ObjectBarDisplay>().bar.localScale.x);
        Assert.Equal(0.10f, upgrader.gunFireRate.cooldown, 3);
        Assert.Equal(3, upgrader.gunDamage.bonusDamage);
        Assert.Same(upgrader.rocketAbility, upgrader.powerControl.power);
        // At level 1 each cooldown is the power's duration plus 0.2: shield 7 and 7.2, boost 17
        // and 17.2.
        Assert.Equal(new[] { 7f, 7.2f, 17f, 17.2f }, new[] { upgrader.shieldPower.duration, upgrader.shieldCd.cooldown, upgrader.boostPower.duration, upgrader.boostCd.cooldown });
        Assert.Equal(14, upgrader.rocketPower.projectileAmount);
        Assert.Equal("megastar3/Torso", upgrader.mainSprites[0].sprite.name);
        Assert.Equal(new[] { "gun4/GunBot", "gun2/GunTop" }, new[] { upgrader.gunBotSprite.sprite.name, upgrader.gunTopSprite.sprite.name });

        upgrader = Level("none");
        Assert.Null(upgrader.powerControl.power);
    }

    [Fact]
    public void ShieldStopsEnemyShotsForItsDuration()
    {
        PlayerUpgrader upgrader = Level("shield");
        Hero.GetComponent<Locomotor>().maxSpd = 0;
        Hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Play.Run("click", "Hero", "UsePower");
        Assert.True(upgrader.shieldPower.shield.activeSelf);
        Enemy(6, 0);
        Play.Wait(2.5f);
        Assert.Equal(60, Hero.hp);
        Play.Wait(3);
        Assert.False(upgrader.shieldPower.shield.activeSelf);
        Play.Wait(2);
        Assert.True(Hero.hp < 60);
    }

    [Fact]
    public void BoostSpeedsTheGunForItsDuration()
    {
        PlayerUpgrader upgrader = Level("boost");
        Play.Run("click", "Hero", "UsePower");
        // With no upgrades the cooldown is 0.18 and boost halves it to 0.09. A second press while
        // boosted leaves 0.09, so boosts do not stack, and after 15 seconds the cooldown is back
        // to 0.18.
        Assert.Equal(0.09f, upgrader.gunFireRate.cooldown, 3);
        Assert.True(upgrader.boostPower.modEffect.activeSelf);
        Play.Run("click", "Hero", "UsePower");
        Assert.Equal(0.09f, upgrader.gunFireRate.cooldown, 3);
        Play.Wait(15);
        Assert.Equal(0.18f, upgrader.gunFireRate.cooldown, 3);
    }

    [Fact]
    public void RocketsSpendEnergyAndSeekEnemies()
    {
        PlayerUpgrader upgrader = Level("rocket");
        UnitResource energy = Hero.GetComponentsInChildren<UnitResource>().Single();
        EnemyAI enemy = Enemy(8, 2);
        Play.Run("click", "Hero", "UsePower");
        // One rocket use leaves 50 energy. Two more leave it between 0 and 1, never below, and two
        // seconds later it is back at 10 or 11, about five a second.
        Assert.Equal(50, energy.amount, 0);
        Play.Run("click", "Hero", "UsePower");
        Play.Run("click", "Hero", "UsePower");
        Assert.InRange(energy.amount, 0, 1);
        Assert.NotEmpty(Object.FindObjectsOfType<HomingBullet>());
        Play.Wait(2);
        Assert.True(enemy.unit.isDead);
        Assert.InRange(energy.amount, 10, 11);
    }
}
