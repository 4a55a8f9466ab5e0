/*
 * Checks single rules of the tutorial map by setting fields and positions on components directly,
 * then stepping time with Play waits and reading the outcome. The constructor loads the map before
 * every fact, and Spawn puts a Ministry enemy from FlagMinistry's spawner prefab list at a chosen
 * ground point.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules, branches and error paths that play rests on, in the map's own arrangement.
/// </summary>
public class RuleTests : GameTest
{
    public RuleTests()
    {
        Play("scene map00-tut");
    }

    // An enemy of the Ministry's tier (0 humanoid, 1 robot), as its spawner makes it.
    static Enemy Spawn(int tier, float x, float z)
    {
        // The spawner's prefab for that tier is copied and placed by hand at y 0, not by the
        // spawner's timer.
        GameObject e = Object.Instantiate(Get<Spawner>("FlagMinistry/Spawner").toSpawn[tier].prefab);
        e.transform.position = new Vector3(x, 0, z);
        return e.GetComponent<Enemy>();
    }

    [Fact]
    public void SidesDecideWhoMayDamageAndCapture()
    {
        Player player = Player.GetComponent<Player>();
        Enemy enemy = Spawn(0, 30, 0);
        Turret turret = Get<Turret>("Turret");
        Flag ally = Get<Flag>("FlagAlly"), neutral = Get<Flag>("FlagNeutral"), ministry = Get<Flag>("FlagMinistry");
        // Damage runs both ways between player and enemy, but the turret can't harm an enemy and
        // the player can't damage the neutral flag.
        Assert.True(player.CanTakeDamageFrom(enemy) && enemy.CanTakeDamageFrom(player) && turret.CanTakeDamageFrom(player));
        Assert.False(enemy.CanTakeDamageFrom(turret) || neutral.CanTakeDamageFrom(player));
        Assert.True(Get<ObjectEntity>("Crate").CanTakeDamageFrom(player) && Get<RagdollEntity>("Ragdoll").CanTakeDamageFrom(player));
        Assert.False(Get<ObjectEntity>("Crate").CanTakeDamageFrom(enemy) || Get<RagdollEntity>("Ragdoll").CanTakeDamageFrom(turret));
        // Each side may capture flags it doesn't hold but not its own, and the turret can't
        // capture at all here.
        Assert.True(player.CanCapture(neutral) && player.CanCapture(ministry) && enemy.CanCapture(ally));
        Assert.False(player.CanCapture(ally) || enemy.CanCapture(ministry) || turret.CanCapture(neutral));
    }

    [Fact]
    public void MissilesHurtOnlyWhatTheirOwnerMayDamage()
    {
        Health crate = Get<Health>("Crate");
        foreach (Entity owner in new Entity[] { Get<Turret>("Turret"), Player.GetComponent<Player>() })
        {
            Missile missile = Object.Instantiate(Get<MissileLauncher>("Turret").missilePrefab).GetComponent<Missile>();
            // Set at (-4, 0.5, 5) and pushed along +z, the missile hits the crate within half a
            // second and is gone either way.
            missile.transform.position = new Vector3(-4, 0.5f, 5);
            missile.SetOwner(owner);
            missile.SetForce(new Vector3(0, 0, 20));
            Play("wait 0.5");
            Assert.False(missile);
            // The turret's missile leaves the crate at 20; the player's takes it to 0 and destroys
            // it.
            Assert.Equal(owner is Player ? 0 : 20, crate.value);
        }
        Assert.False(crate);
    }

    [Fact]
    public void LauncherFiresWhileAmmoLastsAndMinusOneIsUnlimited()
    {
        Value ammo = SecondaryAmmo(Player.gameObject);
        ammo.value = -1;
        // At -1 a Mouse1 press still fires, and the count is not lowered.
        Play("mouse 900 700", "wait 1", "hold Mouse1 0.1");
        Assert.NotNull(Find("Missile"));
        Assert.Equal(-1, ammo.value);
        ammo.value = 0;
        // The second-long wait lets the earlier missile clear, so no Missile after the hold means
        // zero ammo blocks firing.
        Play("wait 1", "hold Mouse1 1.1");
        Assert.Null(Find("Missile"));
    }

    [Fact]
    public void EnemyDiesAtZeroOrBelowItsThreshold()
    {
        Enemy kept = Spawn(0, 30, 0), killed = Spawn(0, -30, 0);
        // A frame lets both enemies start; 44 damage leaves one alive and 46 kills the other, so
        // the threshold lies between.
        Play("wait 0.02");
        kept.TakeDamage(44, kept.transform.position);
        killed.TakeDamage(46, killed.transform.position);
        Play("wait 0.02");
        Assert.True(kept);
        Assert.False(killed);
    }

    [Fact]
    public void DropSpawnsAnItemOnlyWithinItsChance()
    {
        Drop drop = Spawn(0, 30, 0).GetComponent<Drop>();
        int lying = Object.FindObjectsOfType<Ammo>().Length;
        foreach (Drop.DropItem item in drop.items) item.chance = 0;
        // At chance 0 nothing drops; at chance 100 one DoDrop adds exactly one Ammo.
        drop.DoDrop();
        Assert.Equal(lying, Object.FindObjectsOfType<Ammo>().Length);
        foreach (Drop.DropItem item in drop.items) item.chance = 100;
        drop.DoDrop();
        Assert.Equal(lying + 1, Object.FindObjectsOfType<Ammo>().Length);
    }

    [Fact]
    public void SpawnsStopAtTheLimit()
    {
        AllianceManager ministry = Get<AllianceManager>("Ministry");
        // One below spawnLimit already blocks spawning for 12 seconds; after UpdateSpawn(-1)
        // succeeds, exactly one enemy appears.
        ministry.currentSpawnCount = ministry.spawnLimit - 1;
        Play("wait 12");
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
        Assert.True(ministry.UpdateSpawn(-1));
        Play("wait 12");
        Assert.Single(Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void TwoOpposingSidesCancelTheCapture()
    {
        Player.position = new Vector3(0, 0, 35);
        // The player captures first, so the capturer comes before the enemy in the flag's overlap.
        Play("wait 1.5");
        // The enemy is frozen with speed 0, so both sides stand at the flag for 12 seconds and it
        // stays Neutral.
        Spawn(0, 4, 44).GetComponent<NavMeshAgent>().speed = 0;
        Play("wait 12");
        Assert.Equal(Entity.Side.Neutral, Get<Flag>("FlagNeutral").side);
    }

    [Fact]
    public void AllyWinsOnlyWhenHoldingVictoryAmountFlags()
    {
        // The Rebels start with one flag, so at VictoryAmount 2 victory waits until FlagNeutral
        // also turns Ally.
        Play("set Rebels VictoryAmount 2", "wait 1");
        Assert.Null(Find("VictoryMenu"));
        Play("set FlagNeutral side Ally", "wait 0.5");
        Assert.NotNull(Find("VictoryMenu"));
    }

    [Fact]
    public void GameIsOverWhenTheAllyHoldsNoFlagToRespawnAt()
    {
        // With FlagAlly given away the ally holds no flag, so after five seconds the game over
        // menu replaces the respawn.
        Play("set FlagAlly side Ministry");
        Player.GetComponent<Player>().TakeDamage(100, Player.position);
        Play("wait 5.1");
        Assert.NotNull(Find("GameOverMenu"));
        Assert.Null(Find("Player"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void NoHealingAwayFromAnOwnFlagAndNoPercentageOfAZeroMaximum()
    {
        Assert.Equal(0, SecondaryAmmo(Find("Turret")).percentage);
        Health health = Player.GetComponent<Health>();
        // Away from the ally flag, five seconds leave health at 50.
        Player.position = new Vector3(3, 0, 20);
        health.value = 50;
        Play("wait 5");
        Assert.Equal(50, health.value);
    }

    [Fact]
    public void TurretTargetsOnlyWhatItMayDamageWithinItsRadius()
    {
        Turret turret = Get<Turret>("Turret");
        Player.position = new Vector3(20, 0, 40);
        // Neither the frozen enemy at z 65 nor the player at z 40 is targeted; at z 55 the player
        // becomes the target.
        Spawn(0, 20, 65).GetComponent<NavMeshAgent>().speed = 0;
        Play("wait 0.6");
        Assert.Null(turret.target);
        Player.position = new Vector3(20, 0, 55);
        Play("wait 0.6");
        Assert.Same(Player, turret.target);
    }

    [Fact]
    public void HigherPriorityTargetReplacesTheAttackedOne()
    {
        Enemy enemy = Spawn(0, 3, 8);
        Play("wait 0.1");
        Assert.Same(Player.GetComponent<AllyTarget>(), enemy.attackingTarget);
        GameObject decoy = new GameObject("Decoy");
        decoy.AddComponent<SphereCollider>();
        AllyTarget target = decoy.AddComponent<AllyTarget>();
        // A priority -1 decoy near the enemy doesn't replace the player; after it leaves and
        // returns with priority 1, it does.
        target.priority = -1;
        decoy.transform.position = new Vector3(3, 0, 12);
        Play("wait 0.1");
        Assert.Same(Player.GetComponent<AllyTarget>(), enemy.attackingTarget);
        decoy.transform.position = new Vector3(60, 0, 60);
        target.priority = 1;
        Play("wait 0.1");
        decoy.transform.position = new Vector3(3, 0, 12);
        Play("wait 0.1");
        Assert.Same(target, enemy.attackingTarget);
    }

    [Fact]
    public void EnemyShiftsPositionWhenIdleOrAttacking()
    {
        Enemy idle = Spawn(0, -30, 20), attacking = Spawn(0, 3, 8);
        Play("wait 0.1");
        Assert.Equal(Enemy.AiState.Attacking, attacking.state);
        foreach (Enemy enemy in new[] { idle, attacking })
        {
            // UpdateAI is stepped directly, up to 200 times, so both the far idle enemy and the
            // attacking one reach ChangingPosition without waiting on game time.
            for (int i = 0; i < 200 && enemy.state != Enemy.AiState.ChangingPosition; i++) enemy.UpdateAI();
            Assert.Equal(Enemy.AiState.ChangingPosition, enemy.state);
        }
    }

    [Fact]
    public void RobotTurnsItsTorsoAndGunToItsTarget()
    {
        Enemy robot = Spawn(1, 9, 0);
        // Holding its position lets its aim be checked: the torso faces toward -x and the gun
        // points at the player's hitTarget within a cosine of 0.99.
        robot.intervalToChangePosition = float.MaxValue;
        Play("wait 2.5");
        Assert.Equal(Enemy.AiState.Attacking, robot.state);
        Assert.True(Vector3.Dot(robot.transform.Find("Model/Armature/Root/torso").forward, -Vector3.right) > 0.3f);
        MachineGun gun = robot.GetComponentInChildren<MachineGun>();
        Vector3 toTarget = (Player.GetComponent<AllyTarget>().hitTarget.position - gun.transform.position).normalized;
        Assert.True(gun.enabled && Vector3.Dot(gun.transform.forward, toTarget) > 0.99f);
        Assert.True(Player.GetComponent<Health>().value < 100);
    }
}
