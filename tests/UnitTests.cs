/*
 * The tests build tiny worlds by hand, from Play.Unit bodies, trigger objects and hand-wired
 * components, then step the engine with Play.Wait so physics, triggers and timers run. Each test
 * first calls Play.Clear or Play.Start, so objects, statics and saved data left by an earlier test
 * are gone. Several results are checked at once by comparing arrays. The kill test loads level M1
 * before it reads PrimaryOverseer.instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The rules that units, shots, pickups and abilities rest on, tried on a few objects.
public class UnitTests
{
    /// <summary>
    /// Builds an object named after T, at the given position, with a trigger circle collider and a
    /// T component; callers fetch the T with GetComponent.
    /// </summary>
    static GameObject Trigger<T>(Vector2 position) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.position = position;
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        go.AddComponent<T>();
        return go;
    }

    [Fact]
    public void UnitsTakeDamageHealDieOnceAndReportKillsInALevel()
    {
        Play.Clear();
        BasicUnit unit = Play.Unit(Affinity.Enemy);
        int deaths = 0;
        float hurt = 0;
        unit.OnDeath += () => deaths++;
        unit.OnTakeDamage += d => hurt += d;
        unit.isInvulnerable = true;
        unit.TakeDamage(5);
        unit.isInvulnerable = false;
        unit.TakeDamage(4);
        // The 5 dealt while invulnerable is ignored and not reported, so 10 hp minus 4 leaves 6,
        // and only 4 reaches OnTakeDamage.
        Assert.Equal(new[] { 6f, 4f }, new[] { unit.hp, hurt });
        unit.GainHealth(10);
        // Healing 10 on 6 hp stops at maxHp 10 rather than reaching 16.
        Assert.Equal(10, unit.hp);
        unit.TakeDamage(10);
        unit.TakeDamage(5);
        unit.Die();
        // The 10 hit takes hp to 0 and hurt to 14; the later 5 hit and the extra Die on a dead
        // unit change nothing, so deaths stays at 1.
        Assert.Equal(new[] { 0f, 14f, 1f }, new[] { unit.hp, hurt, deaths });

        Play.Start("M1");
        BasicUnit enemy = Play.Unit(Affinity.Enemy);
        enemy.killPoints = 10;
        enemy.credits = 5;
        enemy.Die();
        Play.Unit(Affinity.Player).Die();
        // Only the enemy's death counts: one kill, its 10 killPoints as score and its 5 credits;
        // the player unit's death adds nothing.
        Assert.Equal(new[] { 1f, 10f, 5f }, new[] { PrimaryOverseer.instance.kills, PrimaryOverseer.instance.score, PrimaryOverseer.instance.credits });
    }

    [Fact]
    public void DamageHitsEachTargetOnceAndReportsWhatItTook()
    {
        Play.Clear();
        BasicUnit unit = Play.Unit(Affinity.Enemy, 3);
        var damage = new Damage(5, new Vector2(2, 0));
        float dealt = 0;
        damage.OnDealDamage += d => dealt += d;
        Assert.True(damage.Apply(unit));
        Assert.False(damage.Apply(unit));
        // A 3 hp unit takes only 3 of the 5, and that is what OnDealDamage reports; the second
        // Apply on the same unit returns false. The push vector's x shows up as velocity 2 on the
        // body.
        Assert.Equal(new[] { 3f, 2f }, new[] { dealt, unit.GetComponent<Rigidbody2D>().velocity.x });
        Assert.True(unit.isDead);
    }

    [Fact]
    public void BulletsSpareTheirSideAndPierceByPenetration()
    {
        Play.Clear();
        BasicUnit friend = Play.Unit(Affinity.Player), first = Play.Unit(Affinity.Enemy), second = Play.Unit(Affinity.Enemy);
        first.transform.position = new Vector3(3, 0);
        second.transform.position = new Vector3(6, 0);
        var shot = new GameObject("Bullet");
        shot.AddComponent<Rigidbody2D>().gravityScale = 0;
        shot.AddComponent<CircleCollider2D>().isTrigger = true;
        shot.AddComponent<ObjectDestroyer>();
        var bullet = shot.AddComponent<Bullet>();
        bullet.damage = new Damage(4, Vector2.zero);
        bullet.penetration = 1;
        // The shot is moved onto each unit in turn, with one frame each for the trigger to fire.
        foreach (BasicUnit unit in new[] { friend, first, second })
        {
            shot.transform.position = unit.transform.position;
            Play.Wait(Program.Frame);
        }
        // The friend keeps 10 hp; penetration 1 lets the shot hit the first enemy and still hit
        // the second, 10 minus 4 each, after which the shot object is gone.
        Assert.Equal(new[] { 10f, 6f, 6f }, new[] { friend.hp, first.hp, second.hp });
        Assert.True(shot == null);
    }

    [Fact]
    public void PickupsServeOnlyTheirSide()
    {
        Play.Start();
        var health = Trigger<HealthPickup>(new Vector2(50, 100)).GetComponent<HealthPickup>();
        health.healthAmount = 20;
        BasicUnit enemy = Play.Unit(Affinity.Enemy), guarded = Play.Unit(Affinity.Player), hurt = Play.Unit(Affinity.Player);
        guarded.isInvulnerable = true;
        // Each unit stands on the pickup for one frame and then moves far away, so only one unit
        // touches it at a time.
        foreach (BasicUnit unit in new[] { enemy, guarded, hurt })
        {
            unit.hp = 5;
            unit.transform.position = new Vector3(50, 100);
            Play.Wait(Program.Frame);
            unit.transform.position = new Vector3(0, 200);
        }
        // The enemy and the invulnerable player are left at 5; the hurt player stops at maxHp 10,
        // yet the floating text shows the full healthAmount of 20.
        Assert.Equal(new[] { 5f, 5f, 10f }, new[] { enemy.hp, guarded.hp, hurt.hp });
        Assert.True(health == null);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "+20");

        var refill = Trigger<ResourcePickup>(new Vector2(60, 100)).GetComponent<ResourcePickup>();
        refill.resourceAmount = 30;
        refill.resourceName = "energy";
        BasicUnit empty = Play.Unit(Affinity.Player), stocked = Play.Unit(Affinity.Player);
        // Only the stocked unit carries UnitResource children, named energy and ammo; the empty
        // unit has none.
        UnitResource[] resources = new[] { "energy", "ammo" }.Select(n =>
        {
            var resource = new GameObject(n).AddComponent<UnitResource>();
            resource.transform.SetParent(stocked.transform);
            resource.resourceName = n;
            resource.maxAmount = 100;
            return resource;
        }).ToArray();
        empty.transform.position = new Vector3(60, 100);
        Play.Wait(Program.Frame);
        // A unit with no matching resource leaves the pickup in place.
        Assert.True(refill != null);
        stocked.transform.position = new Vector3(60, 100);
        Play.Wait(Program.Frame);
        // Only the resource whose name matches gets the 30; ammo stays at 0.
        Assert.Equal(new[] { 30f, 0f }, resources.Select(r => r.amount));
        Assert.True(refill == null);
    }

    [Fact]
    public void ResourcesAndCooldownsGateAbilities()
    {
        Play.Clear();
        var go = new GameObject("Power");
        var resource = go.AddComponent<UnitResource>();
        resource.amount = 30;
        resource.maxAmount = 60;
        float used = 0;
        resource.OnUseResource += a => used += a;
        var cost = go.AddComponent<ResourceCondition>();
        cost.resource = resource;
        cost.requiredResource = 50;
        var cooldown = go.AddComponent<CooldownCondition>();
        cooldown.cooldown = 1;
        var ability = go.AddComponent<Ability>();
        ability.conditions.AddRange(new AbilityCondition[] { cost, cooldown });
        int uses = 0;
        ability.OnUse += () => uses++;
        Play.Wait(Program.Frame);
        Assert.False(ability.Use());
        // The cooldown is ready, so the state reflects the resource alone: 30 of the required 50
        // gives 0.6.
        Assert.Equal(0.6f, ability.CanUseState(), 3);
        Assert.False(resource.UseResource(31));
        resource.GainResource(100);
        // Gaining 100 on 30 stops at maxAmount 60.
        Assert.Equal(60, resource.amount);
        Assert.True(ability.Use());
        // Using the ability spends the required 50, leaving 10, and fires OnUse once.
        Assert.Equal(new[] { 10f, 50f, 1f }, new[] { resource.amount, used, uses });
        resource.amount = 50;
        Play.Wait(0.5f);
        // With the resource refilled to 50, half of the 1 second cooldown gives 0.5, and Use still
        // fails.
        Assert.Equal(0.5f, ability.CanUseState(), 1);
        Assert.False(ability.Use());
        // 0.5 plus 0.52 passes the 1 second cooldown, so Use succeeds and spends 50 of 50.
        Play.Wait(0.52f);
        Assert.True(ability.Use());
        Assert.Equal(0, resource.amount);
    }

    [Fact]
    public void LocomotorCapsSpeedAndBrakesWhenLeftAlone()
    {
        Play.Clear();
        BasicUnit unit = Play.Unit(Affinity.Player);
        var body = unit.GetComponent<Rigidbody2D>();
        var motor = unit.gameObject.AddComponent<Locomotor>();
        motor.user = unit;
        motor.grndChk = new GameObject("Check").AddComponent<GroundChecker>();
        motor.moveDir = new Vector2(1, 0);
        motor.moveSpd = 10;
        motor.fwdSpdAmp = 1;
        motor.maxSpd = 4;
        Play.Wait(Program.Frame);
        body.velocity = new Vector2(3.9f, 0);
        motor.Forward();
        Play.Wait(Program.Frame);
        motor.Forward();
        Play.Wait(Program.Frame);
        // Starting just under maxSpd 4, two pushes leave the speed at 4.1, so the velocity is not
        // clamped back to 4.
        Assert.Equal(4.1f, body.velocity.x, 3);
        body.velocity = new Vector2(0, 4);
        motor.MoveTo(new Vector2(100, 0));
        Play.Wait(Program.Frame);
        Assert.Equal(0, body.velocity.x);
        motor.autoStop = true;
        motor.stoppingPower = 5;
        body.velocity = new Vector2(4, 0);
        Play.Wait(0.2f);
        // With autoStop on and no push, stoppingPower 5 brings 4 below 3 within 0.2 seconds.
        Assert.True(body.velocity.x < 3);
        unit.Die();
        // Death zeroes the body's velocity at once.
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void GroundCheckerReportsLandingAndTakeOffOnce()
    {
        Play.Clear();
        // The floor is 10 wide and 1 high, centred half a unit down, so its top lies at y 0.
        var floor = new GameObject("Floor") { layer = LayerMask.NameToLayer("Platform") };
        floor.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
        floor.transform.position = new Vector3(0, -0.5f);
        var check = new GameObject("Check").AddComponent<GroundChecker>();
        check.groundLayers = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Platform");
        check.platformLayer = "Platform";
        check.transform.position = new Vector3(0, 5);
        int landed = 0, launched = 0;
        check.OnGrounded += () => landed++;
        check.OnLaunched += () => launched++;
        // The check starts high above the floor for a while before it is dropped onto it.
        Play.Wait(0.1f);
        check.transform.position = Vector3.zero;
        Play.Wait(0.1f);
        Assert.True(check.onGround && check.onPlatform);
        floor.layer = LayerMask.NameToLayer("Ground");
        Play.Wait(0.1f);
        // Moving the floor to the Ground layer while the check stays on it does not clear
        // onPlatform.
        Assert.True(check.onPlatform);
        check.transform.position = new Vector3(0, 5);
        Play.Wait(0.1f);
        Assert.False(check.onGround || check.onPlatform);
        // Across the layer change there is still exactly one landing and one take-off.
        Assert.Equal(new[] { 1, 1 }, new[] { landed, launched });
    }
}
