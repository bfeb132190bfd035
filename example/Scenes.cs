// The scenes, built with the game's own classes as the scene files would place them: the fewest
// objects, with blank placeholder sprites and clips. A prefab lies under the inactive "Prefabs" root.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates every scene object in code and wires their fields; Build is the one entry point, keyed
/// by scene name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Cap passed as each upgrade's dataLimit, and the top index of the per-level sprite sets that
    /// Kept makes.
    /// </summary>
    public const int MaxLevel = 5;
    /// <summary>
    /// Six names shared by the saved upgrade levels, the price lists and the shop items; Powers
    /// picks the three that get an Equipped mark.
    /// </summary>
    public static readonly string[] Upgrades = { "health", "firerate", "damage", "shield", "boost", "rocket" };
    static readonly string[] Powers = { "shield", "boost", "rocket" };
    /// <summary>
    /// Parent for templates, replaced by a fresh root at the start of every Build; Bullet, Enemy,
    /// Tile, Pickup and the background and decor templates hang under it, so they can only be built
    /// after that line.
    /// </summary>
    static Transform prefabs;

    public static void Build(string sceneName)
    {
        prefabs = Obj("Prefabs").transform;
        // With the root inactive, every template below it is inactive in the hierarchy and its
        // components stay dormant until cloned.
        prefabs.gameObject.SetActive(false);
        switch (sceneName)
        {
            case "Entrance": Entrance(); break;
            case "LevelSelect": LevelSelect(); break;
            case "Upgrades": Shop(); break;
            // Level runs first as the argument, then the objective is attached and one field set:
            // requiredKills 3 for M1, requiredTime 20 for M2, a boss for M3.
            case "M1": Objective<ExterminateObjective>(Level("M1", "M2", GameType.Mission)).requiredKills = 3; break;
            case "M2": Objective<SurvivalObjective>(Level("M2", "M3", GameType.Mission)).requiredTime = 20; break;
            // An empty nextScene is given to the last mission and to Endless; the boss is built
            // after Level and its objective, as the right side of the assignment.
            case "M3": Objective<DefeatObjective>(Level("M3", "", GameType.Mission)).boss = Boss(); break;
            // Endless gets no Objective, so no display or objective is added.
            case "Endless": Level("Endless", "", GameType.Endless); break;
            // An unknown name still leaves the empty Prefabs root behind.
            default: Debug.LogError("no scene named " + sceneName); break;
        }
    }

    // The mission's objective, checked by PrimaryOverseer and shown by the ObjectiveDisplay.
    static T Objective<T>(PrimaryOverseer overseer) where T : Objective
    {
        var display = Add<ObjectiveDisplay>("Objective");
        // The objective sits on the display's own object, named Objective.
        var objective = display.gameObject.AddComponent<T>();
        display.objective = objective;
        display.objectiveText = Label("ObjectiveText", display.transform, "");
        display.completionText = Label("ObjectiveProgress", display.transform, "");
        overseer.objectives.Add(objective);
        return objective;
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // worldPositionStays false, then localPosition, so x and y are relative to the parent, or
        // world coordinates when parent is null; e.g. a Gun muzzle at (0.8, 0.5) follows its Body.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component =>
        Obj(name, parent, x, y).AddComponent<T>();

    static Text Label(string name, Transform parent, string text, bool active = true)
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        // The text is set before deactivation; labels passed active false start hidden and are
        // skipped by GameObject.Find and Program's show.
        label.gameObject.SetActive(active);
        return label;
    }

    /// <summary>
    /// Limit defaults to 0; only the upgrade entries pass MaxLevel.
    /// </summary>
    static IntNamedData Int(string name, int data, int limit = 0) => new IntNamedData { name = name, data = data, dataLimit = limit };

    // The objects kept across scenes, with the saved data's defaults.
    static void Kept()
    {
        var data = Add<DataCarrier>("DataCarrier");
        data.currencies = new List<IntNamedData> { Int("credits", 0) };
        data.equippedItems = new List<StringNamedData> { new StringNamedData { name = "power", data = "shield" } };
        // Only M1 starts above zero.
        data.missionProgress = new List<IntNamedData> { Int("M1", 1), Int("M2", 0), Int("M3", 0) };
        // One entry per upgrade name, starting at level 0 and capped at MaxLevel.
        data.upgrades = Upgrades.Select(u => Int(u, 0, MaxLevel)).ToList();
        data.highs = new List<IntNamedData> { Int("endless", 0) };
        // A blank AdIds asset created at runtime.
        Add<AdsManager>("AdsManager").adIds = ScriptableObject.CreateInstance<AdIds>();
        Add<SceneChanger>("SceneChanger");
        var store = Add<DataStore>("DataStore");
        store.selectedScene = "M1";
        // Every upgrade gets the same six numbers, each double the previous, from 100 to 3200.
        store.priceList = Upgrades.Select(u => new IntSeriesData { seriesName = u, numbers = new List<int> { 100, 200, 400, 800, 1600, 3200 } }).ToList();
        // Inclusive loop, six passes for MaxLevel 5, giving twelve sets, megastar0 to megastar5
        // and gun0 to gun5; DataStore.GetSprite("gun3", "GunTop") finds the set gun3 and then its
        // GunTop part.
        for (int level = 0; level <= MaxLevel; level++)
        {
            store.spriteSets.Add(Sprites("megastar" + level, "Torso", "Legs"));
            store.spriteSets.Add(Sprites("gun" + level, "GunBot", "GunTop"));
        }
        var messages = Add<MessageManager>("MessageManager");
        // The message template sits in a child holder named Prefabs under MessageManager; the next
        // line deactivates that holder, not the label, so the template's own active flag stays
        // true.
        messages.messagePrefab = Label("Message", Obj("Prefabs", messages.transform).transform, "");
        messages.messagePrefab.transform.parent.gameObject.SetActive(false);
        messages.messagePrefab.gameObject.AddComponent<ObjectDestroyer>().autoDestroy = 2;
    }

    static SpriteSetData Sprites(string setName, params string[] parts) => new SpriteSetData
    {
        setName = setName,
        parts = parts.Select(p => new PartData { partName = p, sprite = new Sprite { name = setName + "/" + p } }).ToList()
    };

    static void Entrance()
    {
        // Kept objects are made only here; DataStore.Awake keeps the first store across loads and
        // destroys any later one, so building Entrance again leaves the first store in place.
        Kept();
        Add<EntranceOverseer>("EntranceOverseer");
        // Empty root named Projectiles; Level makes one too.
        Obj("Projectiles");
        var hero = Obj("Hero");
        hero.AddComponent<BasicUnit>();
        var body = Obj("Body", hero.transform);
        var menu = hero.AddComponent<MenuAnimation>();
        menu.anim = hero.AddComponent<Animator>();
        menu.upgrade = Looks(hero, body.transform);
        // Gun returns the launch action, and its Ability sits on the same muzzle object; Bullet
        // adds its template under prefabs.
        menu.shoot = Gun(body.transform, "Gun", Bullet("Bullet", 4), 0.18f).GetComponent<Ability>();
    }

    // The sprites that PlayerUpgrader dresses; with setupStats off, it does nothing else.
    static PlayerUpgrader Looks(GameObject hero, Transform body)
    {
        var upgrader = hero.AddComponent<PlayerUpgrader>();
        upgrader.setupStats = false;
        // Object names match the part names that Sprites uses: Torso and Legs for the megastar
        // sets, GunBot and GunTop for the gun sets.
        upgrader.mainSprites = new List<SpriteRenderer> { Add<SpriteRenderer>("Torso", body), Add<SpriteRenderer>("Legs", body) };
        upgrader.gunBotSprite = Add<SpriteRenderer>("GunBot", body);
        upgrader.gunTopSprite = Add<SpriteRenderer>("GunTop", body);
        return upgrader;
    }

    static void LevelSelect()
    {
        var overseer = Add<LevelSelectOverseer>("LevelSelectOverseer");
        // Selectors are named M1 to M3 and carry the CanvasGroup as their button, so Program's
        // click refuses a command whose argument names a mission while that selector's group is
        // not interactable.
        for (int i = 1; i <= 3; i++)
        {
            var level = Add<LevelSelector>("M" + i);
            level.button = level.gameObject.AddComponent<CanvasGroup>();
            level.gameObject.AddComponent<Text>().text = "Mission " + i;
            // LevelSelector.Setup shows this mark only for progress 2.
            level.completedMark = Label("M" + i + "Completed", level.transform, "Completed").gameObject;
            overseer.levels.Add(level);
        }
        // A plain label with no CanvasGroup, so clicks naming Endless are never refused.
        Label("Endless", null, "Endless");
    }

    static void Shop()
    {
        var shop = Add<ShopOverseer>("ShopOverseer");
        shop.creditsText = Label("Credits", null, "");
        shop.missionText = Label("Mission", null, "");
        foreach (string name in Upgrades)
        {
            var item = Add<ShopItem>(name);
            item.itemName = name;
            item.levelText = Label(name + "Level", item.transform, "");
            item.priceText = Label(name + "Price", item.transform, "");
            // Only the three Powers get an Equipped mark, and it is created hidden.
            if (Powers.Contains(name))
                item.equippedMark = Label(name + "Equipped", item.transform, "Equipped", false).gameObject;
            shop.items.Add(item);
        }
        var hero = Obj("Hero");
        // The shop's own hero, dressed by Looks with setupStats left false.
        shop.upgrader = Looks(hero, Obj("Body", hero.transform).transform);
        shop.messageSpawnPoint = Obj("MessagePoint", null, 0, 2).transform;
        shop.upgradeEffect = hero.AddComponent<ParticleSystem>();
        shop.soundPlayer = shop.gameObject.AddComponent<AudioSource>();
        shop.upgradeSuccessSound = new AudioClip { name = "upgrade" };
        shop.upgradeFailedSound = new AudioClip { name = "fail" };
        shop.videoButton = Add<CanvasGroup>("VideoButton");
        // Half alpha and not interactable: show marks its Text as disabled, and a click naming
        // VideoButton is refused.
        shop.videoButton.alpha = 0.5f;
        shop.videoButton.interactable = false;
        shop.videoButton.gameObject.AddComponent<Text>().text = "Watch video";
    }

    static GameObject Bullet(string name, float damage)
    {
        var bullet = Obj(name, prefabs);
        // Zero gravity keeps launched shots on a straight line.
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        var collider = bullet.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = 0.15f;
        // Only the name Rocket gets a HomingBullet; Level depends on this when it reads the rocket
        // template's HomingBullet.
        var shot = name == "Rocket" ? bullet.AddComponent<HomingBullet>() : bullet.AddComponent<Bullet>();
        // The damage carries the given amount and a (1, 0) vector.
        shot.damage = new Damage(damage, new Vector2(1, 0));
        shot.autoRotate = true;
        bullet.AddComponent<ObjectDestroyer>();
        bullet.AddComponent<AudioSource>();
        bullet.AddComponent<PitchRandomizer>();
        return bullet;
    }

    // A muzzle with its Ability, CooldownCondition and LaunchProjectileAction, aimed away from its pivot.
    static LaunchProjectileAction Gun(Transform body, string name, GameObject projectile, float cooldown)
    {
        // Muzzle and pivot are both children of body at height 0.5, with the muzzle 0.8 further
        // along x.
        var muzzle = Obj(name, body, 0.8f, 0.5f);
        var ability = muzzle.AddComponent<Ability>();
        ability.abilityName = name;
        var condition = muzzle.AddComponent<CooldownCondition>();
        condition.cooldown = cooldown;
        var launch = muzzle.AddComponent<LaunchProjectileAction>();
        launch.projectile = projectile;
        launch.directionalFire = true;
        launch.directionReference = Obj(name + "Pivot", body, 0, 0.5f).transform;
        launch.directionalForce = 15;
        launch.projectileDecayTime = 2;
        launch.soundPlayer = muzzle.AddComponent<AudioSource>();
        launch.launchSound = new AudioClip();
        // The ability gets one action and one condition; callers reach the Ability and the
        // CooldownCondition with GetComponent on the returned action's object.
        ability.actions.Add(launch);
        ability.conditions.Add(condition);
        return launch;
    }

    static Ability Power(string name, AbilityCondition condition, AbilityAction action)
    {
        // The Ability goes on the action's object; in all three uses in Level the condition shares
        // that object.
        var ability = action.gameObject.AddComponent<Ability>();
        ability.abilityName = name;
        ability.actions.Add(action);
        ability.conditions.Add(condition);
        return ability;
    }

    /// <summary>
    /// Bitmask rebuilt on each read from the two layer indices; were Ground 8 and Platform 9, it
    /// would be 256 | 512 = 768.
    /// </summary>
    static int Layers => 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("Platform");

    // A unit on its feet: body, box, BasicUnit, GroundChecker, Locomotor and a "Body" to flip.
    static Locomotor Walker(GameObject go, Affinity affinity, float hp, float maxSpd, out Transform flipped)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 3;
        var box = go.AddComponent<BoxCollider2D>();
        // A box 0.8 by 1 with offset 0.5 spans y 0 to 1 above the object's origin, so its bottom
        // edge sits at the origin.
        box.size = new Vector2(0.8f, 1);
        box.offset = new Vector2(0, 0.5f);
        var unit = go.AddComponent<BasicUnit>();
        unit.affinity = affinity;
        // Starts at full health.
        unit.hp = unit.maxHp = hp;
        var check = Add<GroundChecker>("GroundCheck", go.transform);
        check.groundLayers = Layers;
        check.platformLayer = "Platform";
        var motor = go.AddComponent<Locomotor>();
        motor.user = unit;
        motor.grndChk = check;
        motor.groundCollider = box;
        motor.moveDir = new Vector2(1, 0);
        motor.moveSpd = 20;
        motor.fwdSpdAmp = motor.backSpdAmp = 1;
        motor.maxSpd = maxSpd;
        motor.jumpDir = new Vector2(0, 1);
        motor.jumpPwr = 13;
        motor.phaseTime = 0.25f;
        motor.phaseForce = new Vector2(0, -4);
        // The flip target is made last and handed back through the out parameter; guns, effects
        // and rocket refs go under it.
        flipped = Obj("Body", go.transform).transform;
        return motor;
    }

    static ParticleSystem Effect(string name, Transform parent) => Add<ParticleSystem>(name, parent);

    static GameObject Enemy()
    {
        // A template under prefabs, used by the spawner and by Boss.
        var enemy = Obj("Enemy", prefabs);
        // 10 hp and maxSpd 3, against the hero's 60 and 5.
        var motor = Walker(enemy, Affinity.Enemy, 10, 3, out Transform body);
        motor.autoStop = true;
        motor.stopTime = 0.1f;
        motor.stoppingPower = 5;
        var unit = enemy.GetComponent<BasicUnit>();
        // Because the affinity is Enemy, BasicUnit.Die reports these 10 points and 5 credits to
        // the PrimaryOverseer instance when one exists.
        unit.killPoints = 10;
        unit.credits = 5;
        var ai = enemy.AddComponent<EnemyAI>();
        ai.unit = unit;
        ai.motor = motor;
        // Shots deal 5 with a 1.2 cooldown; with attackRange 9, EnemyAI fires at a living hero 9
        // units away or less and walks toward it otherwise, e.g. at distance 12.
        ai.weapon = Gun(body, "EnemyGun", Bullet("EnemyBullet", 5), 1.2f).GetComponent<Ability>();
        ai.attackRange = 9;
        var anim = enemy.AddComponent<EnemyAnimationControl>();
        anim.anim = enemy.AddComponent<Animator>();
        anim.onGroundChk = motor.grndChk;
        var flipper = enemy.AddComponent<EnemyFlipper>();
        flipper.target = body.gameObject;
        flipper.uc = ai;
        var vx = enemy.AddComponent<EnemyVx>();
        vx.motor = motor;
        vx.booster1 = Effect("Booster1", body);
        vx.booster2 = Effect("Booster2", body);
        vx.boosterSound = new AudioClip();
        vx.soundPlayer = enemy.AddComponent<AudioSource>();
        var remove = enemy.AddComponent<RemoveOnDeath>();
        remove.deathDelay = 0.5f;
        // The explosion template also sits under prefabs, with autoDestroy 1.
        remove.removalEffect = Obj("Explosion", prefabs);
        remove.removalEffect.AddComponent<ObjectDestroyer>().autoDestroy = 1;
        return enemy;
    }

    static BasicUnit Boss()
    {
        // Each call builds a fresh Enemy template, then clones it with no parent at (25, 2); the
        // clone's own active flag is true, so it is live at the scene root while the template
        // stays hidden.
        var boss = Object.Instantiate(Enemy(), new Vector3(25, 2), Quaternion.identity).GetComponent<BasicUnit>();
        boss.name = "Boss";
        // 60 hp replaces the template's 10.
        boss.hp = boss.maxHp = 60;
        return boss;
    }

    static GameObject Solid(string name, Transform parent, float x, float y, float width, float height, string layer)
    {
        var solid = Obj(name, parent, x, y);
        solid.layer = LayerMask.NameToLayer(layer);
        // The collider is centred on the object: Ground at (4, -0.5), sized 8 by 1, covers x 0 to
        // 8 and y -1 to 0, so its top is at y 0.
        solid.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return solid;
    }

    static TileSpawnInfo Tile(string name, float amount, bool platform, params GameObject[] items)
    {
        var tile = Obj(name, prefabs);
        var world = tile.AddComponent<WorldTile>();
        // Length 8 matches the ground piece's width.
        world.length = 8;
        Solid("Ground", tile.transform, 4, -0.5f, 8, 1, "Ground");
        if (platform)
            Solid("Platform", tile.transform, 4, 2.3f, 4, 0.4f, "Platform");
        if (items.Length > 0)
            world.staticSpawns.Add(new TileInfo { spawnPositions = new List<Transform> { Obj("ItemSpot", tile.transform, 4, 0.5f).transform }, possibleSpawnedItems = items.ToList() });
        return new TileSpawnInfo { spawnedGround = tile, spawnAmount = amount };
    }

    static GameObject Pickup<T>(string name) where T : Component
    {
        var pickup = Obj(name, prefabs);
        var collider = pickup.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        collider.radius = 0.4f;
        // The pickup script goes on the trigger object, and callers fetch it with GetComponent.
        pickup.AddComponent<T>();
        return pickup;
    }

    // A level: the hero with its abilities, ground, enemies, the overseers and their panels.
    static PrimaryOverseer Level(string sceneName, string nextScene, GameType gameType)
    {
        Obj("Projectiles");
        var environment = Obj("Environment").transform;
        // 10 by 0.4 at (2, 2.3) covers x -3 to 7 with its top at y 2.5, where the hero starts.
        Solid("StartPlatform", null, 2, 2.3f, 10, 0.4f, "Platform");

        // The hero's origin is at y 2.5, so Walker's box, whose bottom is at the origin, rests on
        // the start platform.
        var hero = Obj("Hero", null, 0, 2.5f);
        var motor = Walker(hero, Affinity.Player, 60, 5, out Transform body);
        hero.AddComponent<ContinuousLocomotion>().motor = motor;
        var unit = hero.GetComponent<BasicUnit>();
        var control = hero.AddComponent<PlayerUnitController>();
        control.motor = motor;
        // A Joystick at the scene root named ShootStick, which Program's drag and release commands
        // reach by name.
        control.shootstick = Add<Joystick>("ShootStick");
        var upgrader = Looks(hero, body);
        // Unlike the menu and shop heroes, this one has stats set up.
        upgrader.setupStats = true;
        upgrader.powerControl = control;
        upgrader.player = unit;
        // gunDamage is the muzzle's launch action, gunFireRate its CooldownCondition and
        // control.gun its Ability, all on the one Gun object.
        upgrader.gunDamage = Gun(body, "Gun", Bullet("Bullet", 4), 0.18f);
        upgrader.gunFireRate = upgrader.gunDamage.GetComponent<CooldownCondition>();
        control.gun = upgrader.gunDamage.GetComponent<Ability>();

        var shield = Obj("ShieldBubble", hero.transform, 0, 0.5f);
        shield.AddComponent<Rigidbody2D>().isKinematic = true;
        var bubble = shield.AddComponent<CircleCollider2D>();
        bubble.isTrigger = true;
        bubble.radius = 1.2f;
        var guard = shield.AddComponent<BasicUnit>();
        // Invulnerable, so BasicUnit.TakeDamage returns at once for the bubble; the bubble starts
        // inactive.
        guard.isInvulnerable = true;
        shield.SetActive(false);
        upgrader.shieldCd = Add<CooldownCondition>("Shield", hero.transform);
        upgrader.shieldPower = upgrader.shieldCd.gameObject.AddComponent<BarrierAction>();
        upgrader.shieldPower.shield = shield;
        upgrader.shieldPower.initialScale = new Vector3(0.1f, 0.1f, 1);
        upgrader.shieldPower.activeScale = Vector3.one;
        upgrader.shieldPower.scaleDuration = 0.2f;
        upgrader.shieldAbility = Power("shield", upgrader.shieldCd, upgrader.shieldPower);

        upgrader.boostCd = Add<CooldownCondition>("Boost", hero.transform);
        upgrader.boostPower = upgrader.boostCd.gameObject.AddComponent<CooldownModAction>();
        upgrader.boostPower.target = upgrader.gunFireRate;
        // Boost targets the gun's CooldownCondition with modifier 0.5.
        upgrader.boostPower.modifier = 0.5f;
        upgrader.boostPower.modEffect = Obj("BoostEffect", body);
        upgrader.boostPower.modEffect.SetActive(false);
        upgrader.boostAbility = Power("boost", upgrader.boostCd, upgrader.boostPower);

        var energy = Add<UnitResource>("Energy", hero.transform);
        energy.resourceName = "energy";
        // Energy starts full at 100 with regenRate 5, and the rocket condition requires 50.
        energy.amount = energy.maxAmount = 100;
        energy.gameObject.AddComponent<ResourceRegeneration>().regenRate = 5;
        var rockets = Obj("Rockets", body, 0, 1);
        var cost = rockets.AddComponent<ResourceCondition>();
        cost.resource = energy;
        cost.requiredResource = 50;
        var launcher = rockets.AddComponent<LaunchProjectileAction>();
        // Named Rocket, so Bullet adds the HomingBullet that the next line reads.
        launcher.projectile = Bullet("Rocket", 10);
        var homing = launcher.projectile.GetComponent<HomingBullet>();
        homing.trackingRadius = 15;
        homing.thrust = 12;
        homing.retargetDelay = 0.3f;
        homing.retargetRange = 20;
        launcher.directionalFire = true;
        launcher.directionalForce = 8;
        launcher.projectileDecayTime = 4;
        // The multi-launcher wraps the single launcher, with launchInterval 0.1 and two direction
        // refs on the body.
        upgrader.rocketPower = rockets.AddComponent<MultiLaunchProjectileAction>();
        upgrader.rocketPower.singleLaunch = launcher;
        upgrader.rocketPower.launchInterval = 0.1f;
        upgrader.rocketPower.directionalRefs = new List<Transform> { Obj("RocketRef1", body, -0.5f, 0.5f).transform, Obj("RocketRef2", body, -0.2f, 0.2f).transform };
        upgrader.rocketAbility = Power("rocket", cost, upgrader.rocketPower);

        var anim = hero.AddComponent<PlayerAnimationControl>();
        anim.anim = hero.AddComponent<Animator>();
        anim.onGroundChk = motor.grndChk;
        // The three powers, not the gun.
        anim.abilities = new List<Ability> { upgrader.shieldAbility, upgrader.boostAbility, upgrader.rocketAbility };
        var vx = hero.AddComponent<PlayerVx>();
        vx.player = unit;
        vx.motor = motor;
        vx.booster1 = Effect("Booster1", body);
        vx.booster2 = Effect("Booster2", body);
        // One clip is shared as both the booster and the death sound.
        vx.boosterSound = vx.deathSound = new AudioClip();
        vx.hurtSounds.Add(new AudioClip());
        vx.soundPlayer = hero.AddComponent<AudioSource>();
        var sfx = hero.AddComponent<AnimSfxPlayer>();
        sfx.soundPlayer = vx.soundPlayer;
        sfx.sounds.Add(new NamedSound { name = "step", sound = new AudioClip() });

        // Created at (3, 3.5), the same place CameraFollow.LateUpdate gives it: the hero's start
        // (0, 2.5) plus the offset (3, 1), with the offset's -10 as z.
        var cam = Add<CameraFollow>("Camera", null, 3, 3.5f);
        cam.target = hero.transform;
        cam.offset = new Vector3(3, 1, -10);
        var flipper = hero.AddComponent<PlayerFlipper>();
        flipper.target = body.gameObject;
        flipper.uc = control;
        flipper.xScale = 1;
        flipper.cam = cam;
        flipper.xFollowDistance = 3;
        // A wide trigger at y -12; AddComponent returns the Cleanup, and GetComponent then reaches
        // the box that Solid added.
        Solid("CleanupBelow", null, 0, -12, 100000, 4, "Default").AddComponent<Cleanup>().GetComponent<BoxCollider2D>().isTrigger = true;
        // A child of the camera, 40 behind it, so it moves with the view; the spawn point and
        // decor spot below are camera children too.
        Solid("CleanupBehind", cam.transform, -40, 0, 4, 60, "Default").AddComponent<Cleanup>().GetComponent<BoxCollider2D>().isTrigger = true;

        var hpBar = Add<ObjectBarDisplay>("HpBar");
        hpBar.target = hero;
        hpBar.bar = Obj("HpFill", hpBar.transform).transform;
        var sequence = hero.AddComponent<StartInSequence>();
        sequence.upgrade = upgrader;
        sequence.hpBar = hpBar;

        var builder = Add<EnvironmentBuilder>("EnvironmentBuilder");
        // Tracker 30 ahead of the hero, shared with the background controller.
        builder.trackerPosition = Obj("Tracker", hero.transform, 30, 0).transform;
        builder.environmentTransform = environment;
        builder.lastSpawnX = -8;
        // Ground tiles with spawnAmount 3 and platform tiles with 1.
        builder.blocks = new List<TileSpawnInfo> { Tile("GroundTile", 3, false), Tile("PlatformTile", 1, true) };
        var health = Pickup<HealthPickup>("HealthPickup").GetComponent<HealthPickup>();
        health.healthAmount = 20;
        health.messageColor = Color.green;
        var refill = Pickup<ResourcePickup>("EnergyPickup").GetComponent<ResourcePickup>();
        refill.resourceAmount = 50;
        refill.resourceName = "energy";
        refill.messageColor = new Color(0, 0.5f, 1);
        TileSpawnInfo special = Tile("PickupTile", 1, false, health.gameObject, refill.gameObject);
        // The pickup tile offers both pickups at one spot, with remainingUntilSpawn 3 and
        // spawnTime 8.
        special.remainingUntilSpawn = 3;
        special.spawnTime = 8;
        builder.specialBlocks.Add(special);

        var backgrounds = Add<BackgroundController>("BackgroundController");
        backgrounds.backgrounds.Add(Obj("Background", prefabs));
        backgrounds.backgrounds[0].AddComponent<SpriteRenderer>();
        backgrounds.trackerPosition = builder.trackerPosition;
        backgrounds.backgroundSize = 20;
        backgrounds.lastBackgroundPos = -20;
        backgrounds.backgroundYPos = 5;
        backgrounds.environmentTransform = environment;
        var decor = Add<DecorSpawner>("DecorSpawner");
        decor.spawnTransform = environment;
        decor.spawnPos = Obj("DecorSpot", cam.transform, 15, 6).transform;
        decor.spawnItem = Obj("Drone", prefabs);
        decor.spawnItem.AddComponent<Rigidbody2D>().gravityScale = 0;
        decor.spawnItem.AddComponent<CircleCollider2D>().isTrigger = true;
        // Drone template with 1 hp, removed on death, and maxCount 1.
        decor.spawnItem.AddComponent<BasicUnit>().hp = 1;
        decor.spawnItem.AddComponent<RemoveOnDeath>();
        decor.maxCount = 1;

        var spawner = Add<EnemySpawner>("EnemySpawner");
        spawner.spawnLocations.Add(Obj("SpawnPoint", cam.transform, 14, 1).transform);
        spawner.spawnRate = 3;
        spawner.minSpawnRate = spawner.hyperSpawnRate = 1;
        spawner.minAmount = 1;
        spawner.maxAmount = 3;
        spawner.rampingSpawn = spawner.countIncrease = true;
        spawner.rampUpAmount = 0.2f;
        spawner.rampUpInterval = 10;
        spawner.minIncreaseAmount = spawner.maxIncreaseAmount = 1;
        spawner.minIncreaseLimit = 3;
        spawner.maxIncreaseLimit = 6;
        spawner.minIncreaseInterval = spawner.maxIncreaseInterval = 20;
        // One more Enemy template; the M3 boss comes from yet another call.
        spawner.enemies.Add(new EnemyData { obj = Enemy(), amount = 3 });
        spawner.enemyTransform = Obj("Enemies").transform;

        // Made last, so every field it takes, including the hero unit, already exists; Build
        // attaches the objective to the returned overseer.
        var overseer = Add<PrimaryOverseer>("PrimaryOverseer");
        overseer.sceneName = sceneName;
        overseer.nextScene = nextScene;
        overseer.firstCompletionBonus = 200;
        overseer.gameType = gameType;
        overseer.hero = unit;
        overseer.GOMan = GameOver();
        Add<PauseManager>("PauseManager").pausePanel = Label("PausePanel", null, "Paused", false).gameObject;
        return overseer;
    }

    static GameOverManager GameOver()
    {
        var manager = Add<GameOverManager>("GameOverManager");
        manager.gameOverDelay = 1;
        // Panels and labels are built under GameOverPanel, which is only deactivated at the end,
        // after all its children exist.
        manager.gameOverPanel = Obj("GameOverPanel");
        Transform panel = manager.gameOverPanel.transform;
        manager.missionPanel = Obj("MissionPanel", panel);
        manager.missionEndTitle = Label("MissionTitle", manager.missionPanel.transform, "", false);
        manager.completionBonus = Obj("CompletionBonus", manager.missionPanel.transform);
        manager.completionBonusAmount = Label("BonusAmount", manager.completionBonus.transform, "");
        manager.completionBonus.SetActive(false);
        manager.nextButton = Label("NextButton", manager.missionPanel.transform, "Next", false).gameObject;
        manager.GOSeqMission = manager.missionPanel.AddComponent<MenuSequenceDisplayer>();
        // The mission sequence shows the title, then the buttons.
        manager.GOSeqMission.items = new List<GameObject> { manager.missionEndTitle.gameObject, Buttons(manager.missionPanel.transform) };
        manager.endlessPanel = Obj("EndlessPanel", panel);
        manager.scoreText = Label("Score", manager.endlessPanel.transform, "", false);
        manager.timeText = Label("Time", manager.endlessPanel.transform, "", false);
        manager.highScoreText = Label("NewBest", manager.endlessPanel.transform, "New best time!", false).gameObject;
        manager.GOSeqEndless = manager.endlessPanel.AddComponent<MenuSequenceDisplayer>();
        // The endless sequence shows score, then time, then buttons; both sequences use an
        // interval of 0.5.
        manager.GOSeqEndless.items = new List<GameObject> { manager.scoreText.gameObject, manager.timeText.gameObject, Buttons(manager.endlessPanel.transform) };
        manager.GOSeqMission.interval = manager.GOSeqEndless.interval = 0.5f;
        manager.gameOverPanel.SetActive(false);
        return manager;
    }

    // The end panel's buttons; their clicks go to PrimaryOverseer (Restart, Shop, LevelSelect, MainMenu).
    static GameObject Buttons(Transform panel)
    {
        var buttons = Obj("Buttons", panel);
        foreach (string name in new[] { "Restart", "Shop", "LevelSelect", "MainMenu" })
            Label(name + "Button", buttons.transform, name);
        buttons.SetActive(false);
        return buttons;
    }
}
