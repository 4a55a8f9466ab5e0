// The game's scenes, built in code: Unity's scene files can't be had here, so each scene holds the
// objects that the scripts look up, with the first commit's components. Templates for prefabs
// sit under the inactive object "Prefabs".
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public static class Scenes
{
    /// <summary>
    /// Program accepts only these names. Both map names get the same layout, because Build builds a
    /// map for anything but mainmenu.
    /// </summary>
    public static readonly string[] names = { "mainmenu", "map00-tut", "map01-beta" };
    static readonly int TerrainLayer = LayerMask.NameToLayer("Terrain"), EntityLayer = LayerMask.NameToLayer("Entity"),
        ShootableLayer = LayerMask.NameToLayer("Shootable"), IgnoreRaycastLayer = LayerMask.NameToLayer("Ignore Raycast");

    public static void Build(string name)
    {
        if (name == "mainmenu") MainMenu();
        else Map();
        Console.WriteLine("scene " + name + " loaded");
    }

    static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), int layer = 0)
    {
        GameObject g = new GameObject(name) { layer = layer };
        // Because worldPositionStays is false and localPosition is set afterwards, position is
        // always relative to the parent, or to the world for a root.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// The setup runs right after AddComponent. During a scene build, Awake waits until the build
    /// ends, so fields set here are already in place when Awake runs.
    /// </summary>
    static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
    {
        T c = g.AddComponent<T>();
        if (set != null) set(c);
        return c;
    }

    static GameObject Place(GameObject prefab, float x, float z)
    {
        // The copy comes out as an active root even though its template sits under the inactive
        // Prefabs object. Only x and z are chosen, and y is 0, the ground's top.
        GameObject g = Object.Instantiate(prefab);
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    // Flat ground, its top at height 0, from z -100 to 200.
    static GameObject Ground(string name)
    {
        // The ground goes on the Terrain layer, which is the mask that NavMesh.OnGround casts
        // against, so agent paths can end on it.
        GameObject ground = Obj(name, layer: TerrainLayer);
        // A centre at y -0.5 with height 1 puts the top at 0. A centre at z 50 with depth 300
        // spans -100 to 200, and x spans -100 to 100.
        ground.Add<BoxCollider>(b => { b.center = new Vector3(0, -0.5f, 50); b.size = new Vector3(200, 1, 300); });
        return ground;
    }

    static GameObject MainCamera()
    {
        GameObject camera = Obj("Camera");
        // The tag is how Camera.main finds this camera.
        camera.tag = "MainCamera";
        // The camera is pitched 45 degrees down, and CameraFollower backs it off along this
        // forward.
        camera.transform.rotation = Quaternion.Euler(45, 0, 0);
        camera.Add<Camera>();
        return camera;
    }

    static void MainMenu()
    {
        GameObject menu = Obj("MainMenu");
        // The menu's canvas is its own transform.
        menu.Add<MainscreenMenu>(m => m.canvas = menu.transform);
        // Only the main menu's ground carries a Terrain component, which Terrain.activeTerrain
        // finds; the map's Ground has none.
        Ground("Terrain").Add<Terrain>();
        // A hill that stands in the camera's view at the start.
        Obj("Hill", null, new Vector3(0, 45, -20)).Add<BoxCollider>(b => b.size = new Vector3(10, 10, 10));
        GameObject camera = MainCamera();
        camera.transform.position = new Vector3(0, 10, -50);
        camera.Add<RTSCameraFree>();
    }

    // A body as the scripts find it: Model (Animator), Model/Armature/Root/torso with the weapon
    // mounts, and a collider around it.
    static Transform Body(GameObject owner, params GameObject[] weapons)
    {
        // The sphere sits on the owner's own object, centred 1 up with radius 0.6, so it covers
        // heights 0.4 to 1.6.
        owner.Add<SphereCollider>(c => { c.center = new Vector3(0, 1, 0); c.radius = 0.6f; });
        GameObject model = Obj("Model", owner.transform);
        // With these two layers, GetLayerIndex("Shooting") gives 1 and an unknown name gives -1.
        model.Add<Animator>(a => a.layers = new[] { "Base Layer", "Shooting" });
        // The chain is built inside out: Armature under Model, Root under Armature, and torso 1.2
        // up under Root.
        Transform torso = Obj("torso", Obj("Root", Obj("Armature", model.transform).transform).transform, new Vector3(0, 1.2f, 0)).transform;
        foreach (GameObject weapon in weapons)
            torso.gameObject.Add<WeaponSpawner>(w => { w.weaponPrefab = weapon; w.root = Obj(weapon.name + "Mount", torso).transform; });
        return torso;
    }

    /// <summary>
    /// The bar's Value is not assigned here, and both bar scripts skip their Update while it is
    /// null.
    /// </summary>
    static GameObject Bar(string name, Transform parent, bool colour)
    {
        GameObject bar = Obj(name, parent);
        bar.Add<Image>();
        bar.Add<ChangeScaleByComponent>();
        if (colour) bar.Add<ChangeColorByComponent>();
        return bar;
    }

    static Transform Menu(string name)
    {
        GameObject menu = Obj(name);
        // Menus start hidden.
        menu.SetActive(false);
        return menu.transform;
    }

    static void Map()
    {
        Transform prefabs = Obj("Prefabs").transform;
        // The Prefabs object is made inactive before any template is added, so no template runs
        // Start or Update.
        prefabs.gameObject.SetActive(false);
        Func<string, GameObject> particle = name =>
        {
            GameObject p = Obj(name, prefabs);
            p.Add<ParticleSystem>();
            p.Add<OneShotParticle>();
            return p;
        };
        GameObject hit = particle("HitParticle"), death = particle("DeathParticle"), explosion = particle("Explosion"),
            pick = particle("PickParticle"), heal = particle("HealParticle"), spawn = particle("SpawnParticle"), captured = particle("CapturedParticle");

        GameObject missile = Obj("Missile", prefabs);
        missile.Add<Missile>();
        GameObject gun = Obj("MachineGun", prefabs);
        // The template is disabled because MachineGun fires from Update whenever it is enabled.
        gun.Add<MachineGun>(m => m.enabled = false);
        GameObject enemyGun = Obj("EnemyGun", prefabs);
        // Enemy guns deal 2 every 0.5 seconds, which is 4 a second, against the player gun's 10
        // every 0.15 seconds, about 67 a second.
        enemyGun.Add<MachineGun>(m => { m.enabled = false; m.damagePerShot = 2; m.timeBetweenBullets = 0.5f; });
        GameObject launcher = Obj("MissileLauncher", prefabs);
        // The missile launcher's forward point sits 0.2 ahead of the launcher.
        Transform muzzle = Obj("Forward", launcher.transform, new Vector3(0, 0, 0.2f)).transform;
        launcher.Add<MissileLauncher>(l => { l.button = "Fire2"; l.missilePrefab = missile; l.forward = muzzle; });

        Func<string, WeaponType, GameObject> ammo = (name, type) =>
        {
            GameObject a = Obj(name, prefabs);
            // The centre is 0.5 up, which lifts the sphere above the ground line.
            a.Add<SphereCollider>(c => c.center = new Vector3(0, 0.5f, 0));
            a.Add<Ammo>(x => x.forWeapon = type);
            return a;
        };
        GameObject missileAmmo = ammo("MissileAmmo", WeaponType.MissileLauncher), gunAmmo = ammo("GunAmmo", WeaponType.MachineGun);
        GameObject crystal = Obj("Crystal", prefabs);
        crystal.Add<SphereCollider>(c => c.center = new Vector3(0, 0.5f, 0));
        crystal.Add<Resource>(r => r.resource = "Crystal");

        GameObject player = Obj("Player", prefabs, layer: EntityLayer);
        player.tag = "Player";
        Transform torso = Body(player, gun, launcher);
        player.Add<Player>(p => { p.side = Entity.Side.Ally; p.EnergyCost = 5; p.hitParticle = hit; p.deathParticle = death; p.pickParticle = pick; });
        // Chained assignment sets both the maximum and the current health to 100.
        player.Add<Health>(h => h.maxValue = h.value = 100);
        // Secondary ammo starts at 5 of 10.
        player.Add<Value>(v => { v.name = "SecondaryAmmo"; v.maxValue = 10; v.value = 5; });
        player.Add<AllyTarget>(t => t.hitTarget = torso);
        player.Add<ThirdPersonUserControl>();
        player.Add<ItemPicker>();
        player.Add<HealWhileStandingStill>(h => { h.amountToHeal = 10; h.healingParticle = heal; });
        player.Add<AudioSource>();
        player.Add<Silo>(s => s.items = new List<ResourceItem> { new ResourceItem { prefab = crystal } });
        player.Add<Energy>();

        Func<string, float, GameObject> enemy = (name, health) =>
        {
            // Enemies go on the Shootable layer, while the player is on the Entity layer.
            GameObject e = Obj(name, prefabs, layer: ShootableLayer);
            Body(e, enemyGun);
            e.Add<AICharacterControl>();
            NavMeshAgent agent = e.GetComponent<NavMeshAgent>();
            // The agent is left disabled on the template. With stoppingDistance 0.5,
            // desiredVelocity becomes zero within half a metre of the destination.
            agent.enabled = false;
            agent.stoppingDistance = 0.5f;
            e.Add<Health>(h => h.maxValue = h.value = health);
            // Each of the two drop items has chance 50.
            e.Add<Drop>(d => d.items = new[] { new Drop.DropItem { prefab = missileAmmo, chance = 50 }, new Drop.DropItem { prefab = gunAmmo, chance = 50 } });
            foreach (string area in new[] { "EnemyAttackRange", "EnemySight" })
            {
                GameObject trigger = Obj(area, e.transform, layer: IgnoreRaycastLayer);
                // Sight reaches radius 20 and attack range radius 10, and both are triggers.
                trigger.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = area == "EnemySight" ? 20 : 10; });
                trigger.Add<ColliderArea>();
            }
            Bar("HealthBar", e.transform, true);
            return e;
        };
        // Humanoids get 50 health and robots 100.
        GameObject humanoid = enemy("HumanoidEnemy", 50), robot = enemy("RobotEnemy", 100);
        humanoid.Add<HumanoidEnemy>(x => x.rotationBase = humanoid.transform);
        robot.Add<RobotEnemy>();
        // Both are fetched as Enemy so they take the same side, particles and death threshold.
        foreach (Enemy e in new Enemy[] { humanoid.GetComponent<Enemy>(), robot.GetComponent<Enemy>() })
        {
            e.side = Entity.Side.Ministry;
            e.hitParticle = hit;
            e.deathParticle = death;
            e.healthValueDeathTreshold = 5;
        }

        // Ministry flags spawn the first tier while they hold one flag, the second from two on.
        List<ResourceItem> tiers = new List<ResourceItem> { new ResourceItem { prefab = humanoid, amount = 1 }, new ResourceItem { prefab = robot, amount = 1 } };
        // The flags sit on the z axis, one per side: ally at 0, neutral at 40 and Ministry at 100.
        foreach (var (name, side, z) in new[] { ("FlagAlly", Entity.Side.Ally, 0), ("FlagNeutral", Entity.Side.Neutral, 40), ("FlagMinistry", Entity.Side.Ministry, 100) })
        {
            GameObject f = Obj(name, null, new Vector3(0, 0, z), IgnoreRaycastLayer);
            // Every flag is tagged Reactor and carries a trigger of radius 2.
            f.tag = "Reactor";
            f.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 2; });
            foreach (string child in new[] { "NeutralFlag", "EnemyFlag", "AllyFlag" }) Obj(child, f.transform);
            Obj("CaptureImage", f.transform).Add<Image>();
            f.Add<AudioSource>();
            // The capture Value runs up to 5.
            f.Add<Value>(v => v.maxValue = 5);
            f.Add<Flag>(x => { x.side = side; x.EnergyProduction = 10; x.capturedParticlesPrefab = captured; });
            // The lane runs from the flag to the ally base.
            GameObject lane = Obj("Lane", f.transform);
            // The waypoints split the way back to z 0 into thirds. For the flag at 100 they sit at
            // local -33.3, -66.7 and -100, which is world 66.7, 33.3 and 0; the ally flag's three
            // all sit on the flag itself.
            for (int i = 1; i <= 3; i++) Obj("Waypoint" + i, lane.transform, new Vector3(0, 0, -z * i / 3f));
            // Every flag gets the same tier list and its own lane, but only the Ministry flag's
            // spawner starts enabled.
            Obj("Spawner", f.transform).Add<Spawner>(s => { s.toSpawn = tiers; s.lane = lane; s.spawnParticlePrefab = spawn; s.enabled = side == Entity.Side.Ministry; });
            // The spawn point is 15 ahead of the flag along z.
            Transform spawnPoint = Obj("SpawnPoint", f.transform, new Vector3(0, 0, 15)).transform;
            // Two humanoids spawn at SpawnPoint after 5 seconds.
            f.Add<SpawnAroundCapturedFlag>(s => { s.timeUntilSpawn = 5; s.items = new[] { new SpawnAroundCapturedFlag.EnemiesToSpawn { spawnPosition = spawnPoint, enemy = humanoid, amount = 2 } }; });
        }

        GameObject hud = Obj("HUD");
        hud.tag = "HUD";
        Bar("PlayerHealthBar", Obj("MainHud", hud.transform).transform, true);
        Bar("CaptureBar", Obj("Capture", hud.transform).transform, false);
        // BuildModeEnabler sits on RadialMenu, and its player field is left unset here.
        Obj("RadialMenu", hud.transform).Add<BuildModeEnabler>();
        GameObject energyBar = Bar("EnergyBar-Total", hud.transform, false);
        // The energy bar's Image is hidden, while its scale still follows the Energy value.
        energyBar.GetComponent<Image>().enabled = false;
        Value energy = energyBar.Add<Value>(v => v.name = "Energy");
        // This is wired by hand because Bar leaves Value unset. The same Value also goes to the
        // Rebels manager below.
        energyBar.GetComponent<ChangeScaleByComponent>().value = energy;

        Transform pauseMenu = Menu("PauseMenu"), gameOverMenu = Menu("GameOverMenu"), victoryMenu = Menu("VictoryMenu");
        Obj("Canvas").Add<PauseGame>(p => p.pauseMenu = pauseMenu);
        GameObject music = Obj("Music");
        // The music starts during the build and loops.
        music.Add<AudioSource>(a => { a.loop = true; a.Play(); });
        Obj("MusicManager").Add<MusicManager>(m => m.audioManager = music.transform);
        Obj("Rebels").Add<AllianceManager>(m =>
        {
            m.side = Entity.Side.Ally;
            m.playerPrefab = player;
            m.GameOverMenu = gameOverMenu;
            m.VictoryMenu = victoryMenu;
            m.energyValue = energy;
            m.VictoryAmount = 3;
        });
        // The Ministry manager gets a spawnLimit of 6.
        Obj("Ministry").Add<AllianceManager>(m => { m.side = Entity.Side.Ministry; m.spawnLimit = 6; });
        // CameraFollower starts with nothing to follow, so the camera stays put until SetFollowed
        // is called.
        MainCamera().Add<CameraFollower>();
        // The map's ground has no Terrain component, unlike the main menu's.
        Ground("Ground");

        // The player's copy stands at x 3, beside the pickups at x 6 and 9.
        Place(player, 3, 0);
        // vanishTime is set only on the placed copies, not on the templates.
        Place(missileAmmo, 6, 0).GetComponent<Ammo>().vanishTime = 20;
        Place(gunAmmo, 9, 0).GetComponent<Ammo>().vanishTime = 20;
        Place(crystal, 3, 6);

        // A single Ministry turret stands at (20, 0, 70), between the neutral and Ministry flags.
        GameObject turret = Obj("Turret", null, new Vector3(20, 0, 70), ShootableLayer);
        turret.Add<SphereCollider>(c => { c.center = new Vector3(0, 1, 0); c.radius = 1; });
        turret.Add<Health>(h => h.maxValue = h.value = 60);
        turret.Add<Value>(v => { v.name = "SecondaryAmmo"; v.value = -1; });
        Transform head = Obj("Head", turret.transform, new Vector3(0, 1, 0)).transform;
        Transform barrel = Obj("Barrel", head, new Vector3(0, 0, 0.3f)).transform;
        // The turret launcher has an empty button name and fires every 2 seconds, and its barrel
        // is 0.3 ahead of the head.
        turret.Add<MissileLauncher>(l => { l.button = ""; l.missilePrefab = missile; l.forward = barrel; l.timeBetweenBullets = 2; });
        turret.Add<Turret>(t => { t.side = Entity.Side.Ministry; t.lookTransform = head; t.deathParticle = death; t.EnergyCost = 5; });

        // A crate at x -4 and a ragdoll at x 4 stand 10 ahead, each with 20 health.
        foreach (var (name, x) in new[] { ("Crate", -4), ("Ragdoll", 4) })
        {
            GameObject thing = Obj(name, null, new Vector3(x, 0, 10), ShootableLayer);
            thing.Add<SphereCollider>(c => c.center = new Vector3(0, 0.5f, 0));
            thing.Add<Health>(h => h.maxValue = h.value = 20);
            if (name == "Crate") thing.Add<ObjectEntity>(o => o.explosionPrefab = explosion);
            else thing.Add<RagdollEntity>(o => o.explosionPrefab = explosion);
        }

        GameObject building = Obj("Building", null, new Vector3(-15, 0, -5));
        // The building's recipe asks for 5 crystals.
        building.Add<Recipe>(r => r.items = new List<ResourceItem> { new ResourceItem { prefab = crystal, amount = 5 } });
        List<GameObject> stages = new List<GameObject>();
        // Four stage templates, Stage0 to Stage3, are each a Building with a model child, and they
        // are handed to BuildingProgression in that order.
        for (int i = 0; i < 4; i++)
        {
            stages.Add(Obj("Stage" + i, prefabs));
            stages[i].Add<Building>();
            Obj("Stage" + i + "Model", stages[i].transform);
        }
        building.Add<BuildingProgression>(b => b.items = stages);
    }
}
