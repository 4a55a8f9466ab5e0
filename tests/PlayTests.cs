using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// What a user does in the game, one test each, typed into the start program.
/// </summary>
public class PlayTests : GameTest
{
    [Fact]
    public void MainMenuStartsTheMapsAndQuits()
    {
        // KeypadEnter starts the tutorial map; the 0.02 second wait lets a frame run before the
        // scene name is read.
        Play("scene mainmenu", "key KeypadEnter", "wait 0.02");
        Assert.Equal("map00-tut", Engine.scene);
        Play("scene mainmenu", "click MainMenu StartBeta");
        Assert.Equal("map01-beta", Engine.scene);
        // The map's canvas returns to the main menu, whose QuitToDesktop button then sets
        // Engine.quit.
        Play("click Canvas QuitToMainscreen", "click MainMenu QuitToDesktop");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void RtsCameraPansZoomsAndTurnsWithinItsPitchLimits()
    {
        Play("scene mainmenu");
        Transform cam = Find("Camera").transform;
        // The camera starts 70 units up, and a wheel step at that point leaves the height
        // unchanged.
        Assert.Equal(70, cam.position.y, 2);
        Play("wheel 1");
        Assert.Equal(70, cam.position.y, 2);
        // After one second of D the camera has panned 15 units along x, and the same wheel step
        // now lowers it.
        Play("hold d 1", "wheel 1");
        Assert.Equal(15, cam.position.x, 1);
        Assert.True(cam.position.y < 70);
        // With the mouse at x 1279, one more second pans another 15 units, from 15 to 30.
        Play("mouse 1279 360", "wait 1");
        Assert.Equal(30, cam.position.x, 1);
        // Dragging with Mouse1 from 740 to 840 and down to y 700 sets the yaw to 10 degrees and
        // the pitch to 79.
        Play("mouse 740 360", "wait 0.02", "mouse 840 700", "hold Mouse1 0.02");
        Assert.Equal(10, cam.eulerAngles.y, 1);
        Assert.Equal(79, cam.eulerAngles.x, 1);
        // A second drag, straight down by 340 pixels, leaves the pitch at 79, so 79 is where the
        // tilt stops.
        Play("mouse 840 360", "wait 0.02", "mouse 840 700", "hold Mouse1 0.02");
        Assert.Equal(79, cam.eulerAngles.x, 1);
    }

    [Fact]
    public void PlayerWalksRelativeToTheCameraAndAimsAtTheMouse()
    {
        // One second of W carries the player 4 to 6 units along z while x stays at 3.
        Play("scene map00-tut", "hold W 1");
        Assert.InRange(Player.position.z, 4, 6);
        Assert.Equal(3, Player.position.x, 1);
        Assert.True(Player.GetComponent<AudioSource>().isPlaying);
        Transform cam = Camera.main.transform;
        // Exact equality: the camera sits 12 units behind the player along its own forward axis.
        Assert.True(cam.position == Player.position - cam.forward * 12);
        float z = Player.position.z;
        // With LeftShift held, the next second covers only 2 to 3 units, about half the plain
        // distance.
        Play("hold LeftShift+W 1");
        Assert.InRange(Player.position.z - z, 2, 3);
        Animator animator = Player.GetComponentInChildren<Animator>();
        Play("hold C 0.1");
        Assert.True(animator.GetBool("Crouch"));
        Play("key Space", "wait 0.02");
        Assert.True(animator.GetBool("Jump"));
        // After two seconds with the mouse right of center, the torso bone and the machine gun
        // both face toward positive x.
        Play("mouse 1200 360", "wait 2");
        Assert.True(Player.Find("Model/Armature/Root/torso").forward.x > 0.5f);
        Assert.True(Player.GetComponentInChildren<MachineGun>().transform.forward.x > 0.5f);
    }

    [Fact]
    public void GunAndMissilesHitWhatTheMousePointsAt()
    {
        Play("scene map00-tut");
        // Aim puts the mouse over a point half a unit above the crate; a second of Mouse0 destroys
        // it and leaves an Explosion.
        Aim(Find("Crate").transform.position + Vector3.up * 0.5f);
        Play("hold Mouse0 1");
        Assert.Null(Find("Crate"));
        Assert.NotNull(Find("Explosion"));
        // The secondary ammo Value is fetched before the Mouse1 hold so its count afterward can be
        // read; it ends at 4.
        Value ammo = SecondaryAmmo(Player.gameObject);
        Aim(Find("Ragdoll").transform.position + Vector3.up * 0.5f);
        Play("wait 0.1", "hold Mouse1 0.5");
        Assert.Equal(4, ammo.value);
        Assert.Null(Find("Ragdoll"));
    }

    [Fact]
    public void ShotEnemyDiesWithItsEffectAndFreesItsSpawnSlot()
    {
        // Six seconds of walking and eight of waiting pass the first Ministry spawn, so one enemy
        // counts toward the total.
        Play("scene map00-tut", "hold W 6", "wait 8");
        GameObject enemy = Find("HumanoidEnemy");
        Assert.Equal(1, Get<AllianceManager>("Ministry").currentSpawnCount);
        // The enemy moves, so each pass re-aims one unit above it before a 0.1 second burst;
        // Unity's destroyed-object check ends the loop, which gives up after 40 bursts.
        for (int i = 0; i < 40 && enemy; i++)
        {
            Aim(enemy.transform.position + Vector3.up);
            Play("hold Mouse0 0.1");
        }
        Assert.False(enemy);
        // Its death leaves a DeathParticle and brings the Ministry's spawn count back to 0.
        Assert.NotNull(Find("DeathParticle"));
        Assert.Equal(0, Get<AllianceManager>("Ministry").currentSpawnCount);
    }

    [Fact]
    public void DeadPlayerRespawnsAfterFiveSecondsAtTheNearestAllyFlag()
    {
        // FlagNeutral becomes a second ally flag to respawn at, and health 1 lets whatever hits
        // the player during the 11 seconds of W kill it.
        Play("scene map00-tut", "set FlagNeutral side Ally", "set Player value 1", "hold W 11");
        // Frames of 0.02 seconds are stepped until the Player object is gone, at most 200 of them,
        // or 4 seconds.
        for (int i = 0; i < 200 && Find("Player"); i++) Play("wait 0.02");
        Assert.Null(Find("Player"));
        // Respawn takes five seconds: still absent at 4.9, back at 5.1, within 4.3 units of
        // FlagNeutral and at full health 100.
        Play("wait 4.9");
        Assert.Null(Find("Player"));
        Play("wait 0.2");
        Assert.InRange(Vector3.Distance(Player.position, Find("FlagNeutral").transform.position), 0, 4.3f);
        Assert.Equal(100, Player.GetComponent<Health>().value);
    }

    [Fact]
    public void SecondaryAmmoIsTakenOnTouchOtherAmmoStaysAndAllVanishes()
    {
        // Walking right for 1.5 seconds reaches the pickups; the missile ammo is taken, leaving a
        // count of 8, while gun ammo is left lying.
        Play("scene map00-tut", "hold D 1.5");
        Assert.Null(Find("MissileAmmo"));
        Assert.Equal(8, SecondaryAmmo(Player.gameObject).value);
        Assert.NotNull(Find("GunAmmo"));
        // After 19 more seconds, about 20.5 since loading, the untaken gun ammo has vanished.
        Play("wait 19");
        Assert.Null(Find("GunAmmo"));
    }

    [Fact]
    public void ResourceUnderTheMouseGoesIntoTheSilo()
    {
        Play("scene map00-tut");
        Aim(Find("Crystal").transform.position + Vector3.up * 0.5f);
        Play("hold Mouse0 1");
        Assert.Null(Find("Crystal"));
        Assert.Equal(1, Player.GetComponent<Silo>().items[0].amount);
    }

    [Fact]
    public void PlayerCapturesTheFlagAndEnemiesComeForIt()
    {
        // Walking 7.5 seconds reaches FlagNeutral; two seconds of standing there start the capture
        // bar.
        Play("scene map00-tut", "hold W 7.5", "wait 2");
        Assert.True(Find("HUD/Capture/CaptureBar").transform.localScale.x > 0);
        // Five more seconds finish the capture: side Ally, capture HUD gone, flag models swapped
        // and its Spawner turned off.
        Play("wait 5");
        GameObject flag = Find("FlagNeutral");
        Assert.Equal(Entity.Side.Ally, flag.GetComponent<Flag>().side);
        Assert.Null(Find("HUD/Capture"));
        Assert.True(flag.transform.Find("AllyFlag").gameObject.activeSelf);
        Assert.False(flag.transform.Find("NeutralFlag").gameObject.activeSelf);
        Assert.False(flag.GetComponentInChildren<Spawner>().enabled);
        // Enemies already present are excluded, so the count is of the two that appear in the next
        // 5.3 seconds and target the flag.
        Enemy[] before = Object.FindObjectsOfType<Enemy>();
        Play("wait 5.3");
        Assert.Equal(2, Object.FindObjectsOfType<Enemy>().Except(before).Count(e => e.target == flag));
    }

    [Fact]
    public void SidesAreTalliedAndTheAllyWinsWithEnoughFlags()
    {
        // After 0.1 seconds the Rebels tally 1 reactor, 10 energy and 5 available, and the energy
        // value reads 0.5.
        Play("scene map00-tut", "wait 0.1");
        AllianceManager rebels = Get<AllianceManager>("Rebels");
        Assert.Equal(new[] { 1, 10, 5 }, new[] { rebels.reactorCount, rebels.energy, rebels.energyAvailable });
        Assert.Equal(0.5f, rebels.energyValue.percentage);
        Assert.True(Get<Image>("EnergyBar-Total").enabled);
        // End toggles the game over menu: the first press shows it and stops time, the second
        // removes it.
        Play("key End");
        Assert.NotNull(Find("GameOverMenu"));
        Assert.Equal(0, Time.timeScale);
        Play("key End");
        Assert.Null(Find("GameOverMenu"));
        // At VictoryAmount 1 the flag the Rebels already hold is enough for the victory menu
        // within half a second.
        Play("set Rebels VictoryAmount 1", "wait 0.5");
        Assert.NotNull(Find("VictoryMenu"));
        Assert.Equal(0, Time.timeScale);
        Play("click Rebels QuitToMainscreen");
        Assert.Equal("mainmenu", Engine.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EnemyWalksItsLaneGoesForTheFlagThenFightsThePlayer()
    {
        // By 11 seconds the first Ministry enemy, spawned at about 10, is heading for its lane.
        Play("scene map00-tut", "wait 11");
        HumanoidEnemy enemy = Object.FindObjectsOfType<HumanoidEnemy>().Single();
        // It holds its position while its aim is checked; RuleTests checks the shifts.
        enemy.intervalToChangePosition = float.MaxValue;
        Assert.Equal(Enemy.AiState.GoingToLane, enemy.state);
        float z = enemy.transform.position.z;
        // While the player walks four seconds the enemy's z falls, so its lane runs toward
        // negative z.
        Play("hold W 4");
        Assert.True(enemy.transform.position.z < z);
        HashSet<Enemy.AiState> seen = new HashSet<Enemy.AiState>();
        // Each frame records the enemy's state, for at most 1000 frames or 20 seconds, stopping
        // once it attacks.
        for (int i = 0; i < 1000 && !seen.Contains(Enemy.AiState.Attacking); i++)
        {
            Play("wait 0.02");
            seen.Add(enemy.state);
        }
        Assert.Superset(new HashSet<Enemy.AiState> { Enemy.AiState.CapturingFlag, Enemy.AiState.Attacking }, seen);
        // The flag holds the enemy until the Ministry has it; then it goes on down its lane.
        Assert.DoesNotContain(Enemy.AiState.Iddle, seen);
        Assert.Equal(Entity.Side.Ministry, Get<Flag>("FlagNeutral").side);
        Assert.Same(Player.GetComponent<AllyTarget>(), enemy.attackingTarget);
        // Two more seconds let it turn: the gun is on, it faces the player within a cosine of 0.9,
        // and the player has lost health.
        Play("wait 2");
        Assert.True(enemy.GetComponentInChildren<MachineGun>().enabled);
        Assert.True(Vector3.Dot(enemy.transform.forward, (Player.position - enemy.transform.position).normalized) > 0.9f);
        Assert.True(Player.GetComponent<Health>().value < 100);
    }

    [Fact]
    public void MinistryFlagsSpawnTheirTierAtIntervals()
    {
        // The first spawn comes at 10 seconds: none at 9.9, one HumanoidEnemy at 10.2 within 6
        // units of FlagMinistry.
        Play("scene map00-tut", "wait 9.9");
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
        Play("wait 0.3");
        Enemy first = Object.FindObjectsOfType<Enemy>().Single();
        Assert.IsType<HumanoidEnemy>(first);
        Assert.InRange(Vector3.Distance(first.transform.position, Find("FlagMinistry").transform.position), 0, 6);
        Assert.Equal(Enemy.AiState.GoingToLane, first.state);
        // Once FlagNeutral is the Ministry's, a RobotEnemy appears within 12 seconds and the
        // Ministry counts 2 spawns.
        Play("set FlagNeutral side Ministry", "wait 12");
        Assert.Single(Object.FindObjectsOfType<RobotEnemy>());
        Assert.Equal(2, Get<AllianceManager>("Ministry").currentSpawnCount);
    }

    [Fact]
    public void TurretFiresOnlyAtATargetAndDiesAtZeroHealth()
    {
        Play("scene map00-tut");
        Turret turret = Get<Turret>("Turret");
        Assert.False(turret.GetComponent<MissileLauncher>().enabled);
        // Eleven seconds of W and three of waiting bring the player in range: the turret targets
        // it, turns its lookTransform to it within a cosine of 0.95 and deals at least 20 damage.
        Play("hold W 11", "wait 3");
        Assert.Same(Player, turret.target);
        Assert.True(turret.GetComponent<MissileLauncher>().enabled);
        Assert.True(Vector3.Dot(turret.lookTransform.forward, (Player.position - turret.transform.position).normalized) > 0.95f);
        Assert.True(Player.GetComponent<Health>().value <= 80);
        // Firing 1.5 seconds at one unit above the turret destroys it, which Unity's null check
        // shows.
        Aim(turret.transform.position + Vector3.up);
        Play("hold Mouse0 1.5");
        Assert.False(turret);
    }

    [Fact]
    public void StandingStillAtAnAllyFlagHealsUpToTheMaximum()
    {
        // The player starts at an ally flag; from 75 it heals to 95 in 4.5 seconds, and meanwhile
        // the camera keeps the healing distance.
        Play("scene map00-tut", "set Player value 75", "wait 4.5");
        Health health = Player.GetComponent<Health>();
        Assert.Equal(95, health.value);
        CameraFollower follower = Camera.main.GetComponent<CameraFollower>();
        Assert.Equal(follower.healingPlayerDistance, follower.chasingDistance);
        // Five more seconds would pass 100 at that rate, so healing stops at the maximum.
        Play("wait 5");
        Assert.Equal(100, health.value);
    }

    [Fact]
    public void EscapePausesAndMTurnsTheMusicOffAndOn()
    {
        // Escape sets the time scale to 0, so holding W for a second leaves the player at z 0.
        Play("scene map00-tut", "key Escape");
        Assert.NotNull(Find("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        Play("hold W 1");
        Assert.Equal(0, Player.position.z, 3);
        Play("key Escape");
        Assert.Null(Find("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
        AudioSource music = Get<AudioSource>("Music");
        Play("key M");
        Assert.False(music.isPlaying);
        Play("key M");
        Assert.True(music.isPlaying);
        // Quitting through the pause menu restores the time scale to 1, and the beta map's canvas
        // also offers the desktop quit.
        Play("key Escape", "click Canvas QuitToMainscreen");
        Assert.Equal("mainmenu", Engine.scene);
        Assert.Equal(1, Time.timeScale);
        Play("scene map01-beta", "click Canvas QuitToDesktop");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void BuildModeStopsThePlayerAndItsSecondaryWeapon()
    {
        // B enters build mode, which disables third-person control and the missile launcher, so W
        // no longer moves the player.
        Play("scene map00-tut", "key B");
        Player player = Player.GetComponent<Player>();
        Assert.True(player.BuildMode);
        Assert.False(player.GetComponent<ThirdPersonUserControl>().enabled);
        Assert.False(player.GetComponentInChildren<MissileLauncher>().enabled);
        Play("hold W 1");
        Assert.Equal(0, Player.position.z, 3);
        Play("click HUD/RadialMenu Toggle");
        Assert.False(player.BuildMode);
        Assert.True(player.GetComponent<ThirdPersonUserControl>().enabled);
        Assert.True(player.GetComponentInChildren<MissileLauncher>().enabled);
    }

    [Fact]
    public void BuildingShowsTheStageOfItsProgression()
    {
        // A frame after loading the building shows Stage0Model; at progression 50 it shows
        // Stage2Model and still holds a single Building component.
        Play("scene map00-tut", "wait 0.02");
        Assert.NotNull(Find("Building/building/Stage0Model"));
        Play("set Building progression 50", "wait 0.02");
        Assert.NotNull(Find("Building/building/Stage2Model"));
        Assert.Single(Find("Building").GetComponentsInChildren<Building>());
    }

    [Fact]
    public void HudBarsShowTheirValuesPercentage()
    {
        // At health 40 the bar is scaled to 0.4 with a red channel of 0.6, and the total energy
        // bar is at half width.
        Play("scene map00-tut", "set Player value 40", "wait 0.1");
        GameObject bar = Find("HUD/MainHud/PlayerHealthBar");
        Assert.Equal(0.4f, bar.transform.localScale.x, 3);
        Assert.Equal(0.6f, bar.GetComponent<Image>().color.r, 3);
        Assert.Equal(0.5f, Find("HUD/EnergyBar-Total").transform.localScale.x, 3);
    }

    [Fact]
    public void WeaponsAreMountedAndEnergyRenewsUpToItsMaximum()
    {
        Play("scene map00-tut");
        Assert.Equal("MachineGunMount", Player.GetComponentInChildren<MachineGun>().transform.parent.name);
        Assert.Equal("MissileLauncherMount", Player.GetComponentInChildren<MissileLauncher>().transform.parent.name);
        Assert.Empty(Player.GetComponentsInChildren<WeaponSpawner>());
        Energy energy = Player.GetComponent<Energy>();
        // Energy starts depleted; renew 30 gives 30, then renew 100 gives 100 rather than 130, so
        // energy is capped.
        Assert.True(energy.isEnergyDepleted());
        Play("click Player renew 30");
        Assert.Equal(30, energy.energy);
        Assert.False(energy.isEnergyDepleted());
        Play("click Player renew 100");
        Assert.Equal(100, energy.energy);
    }
}
