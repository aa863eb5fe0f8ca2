/*
 * Drives PrisonerBehaviour through the stub engine: each test builds routes, characters and
 * targets on the level LevelTest loads, sets Constants.BeginPressed, then steps frames with
 * Engine.Frame, Engine.Run or RunUntil and checks the animator's State, the agent's destination
 * and speed, health and what OnGUI drew. RunUntil bounds every wait, so a test fails instead of
 * hanging. PlayerPrefs, the Constants flags, LMC's count and MouseLook.PlayerFire are static and
 * shared between tests.
 */
using UnityEngine;
using Xunit;

public class PrisonerBehaviourTests : LevelTest
{
    [Fact]
    public void WalksItsPointsInOrderAfterBeginThenLoopsOrStaysAtTheLast()
    {
        GameObject route = Level.Add("Route");
        Point wave = Level.Waypoint(route, new Vector3(20, 0, 0), 1, Point.Anim.WAVE);
        Point last = Level.Waypoint(route, new Vector3(20, 0, 20), 0.5f);
        PrisonerBehaviour looping = Level.Character("Looping", Vector3.zero, route);
        PrisonerBehaviour once = Level.Character("Once", Vector3.zero, route);
        // Shares the route, but with loop off it should end its walk at the last point.
        once.loop = false;
        NavMeshAgent agent = looping.GetComponent<NavMeshAgent>();

        // Before Begin nothing moves, though Start has already run in these frames.
        Engine.Run(1);
        Assert.Equal(Vector3.zero, looping.transform.position);

        Constants.BeginPressed = true;
        // On the first frame after Begin, walking shows as State 2 and the agent heads for the
        // first point.
        Engine.Frame();
        Assert.Equal(2, State(looping));
        Assert.Equal(wave.transform.position, agent.destination);
        // At speed 4 the agent covers 0.08 a frame, so the 20 units take about 5 s; State 1 is
        // expected on arrival, which the next line accepts within 5 units of the point.
        Assert.True(RunUntil(() => State(looping) == 1, 10));
        Assert.True(Vector3.Distance(looping.transform.position, wave.transform.position) <= 5);
        Engine.Frame();
        Assert.Equal(10, State(looping));
        // 0.8 s into the 1 s stay the destination is unchanged; within the next 0.5 s it becomes
        // the last point.
        Engine.Run(0.8f);
        Assert.Equal(wave.transform.position, agent.destination);
        Assert.True(RunUntil(() => agent.destination.Equals(last.transform.position), 0.5f));
        Assert.True(RunUntil(() => agent.destination.Equals(wave.transform.position), 10));

        Engine.Run(10);
        // The stub agent snaps onto its destination once within one step, so the character that
        // does not loop sits exactly on the last point.
        Assert.Equal(last.transform.position, once.transform.position);
    }

    [Fact]
    public void WhatAPointSetsForTheWalkAndTheStayLastsOneLeg()
    {
        GameObject route = Level.Add("Route");
        Level.Waypoint(route, new Vector3(20, 0, 0), 0, Point.Anim.NONE, Point.Transition.MALERUN);
        Point sneak = Level.Waypoint(route, new Vector3(20, 0, 20), 1, Point.Anim.SIT, Point.Transition.SNEAK);
        Point walk = Level.Waypoint(route, new Vector3(0, 0, 20));
        PrisonerBehaviour guard = Level.Character("Guard", Vector3.zero, route);
        guard.AdjustOffsetWhileSitting = true;
        guard.offsetValue = -0.4f;
        NavMeshAgent agent = guard.GetComponent<NavMeshAgent>();
        CapsuleCollider collider = guard.GetComponent<CapsuleCollider>();
        Constants.BeginPressed = true;

        Engine.Frame();
        // The first point's MALERUN shows as State 7 with speed 5.5 in place of the 4 that
        // Level.Character sets.
        Assert.Equal(7, State(guard));
        Assert.Equal(5.5f, agent.speed);
        // Once the agent is sent on, the SNEAK leg applies: State 6, speed 2 and a collider of
        // radius 0.3 moved 0.26 forward.
        Assert.True(RunUntil(() => agent.destination.Equals(sneak.transform.position), 10));
        Assert.Equal(6, State(guard));
        Assert.Equal(2f, agent.speed);
        Assert.Equal(0.3f, collider.radius);
        Assert.Equal(0.26f, collider.center.z);
        Assert.True(RunUntil(() => State(guard) == 4, 20));
        Assert.Equal(-0.4f, agent.baseOffset);

        // The third point has no transition, so speed, collider and offset all return to their
        // defaults: what a point sets lasts only its leg and its stay.
        Assert.True(RunUntil(() => agent.destination.Equals(walk.transform.position), 5));
        Assert.Equal(2, State(guard));
        Assert.Equal(4f, agent.speed);
        Assert.Equal(0.5f, collider.radius);
        Assert.Equal(0f, collider.center.z);
        Assert.Equal(0f, agent.baseOffset);
    }

    [Fact]
    public void AtAPointItTurnsToThePointsFacingUnlessThePlayerHasBeenThroughTheTutorial()
    {
        foreach (bool tutorialDone in new[] { false, true })
        {
            // Load clears PlayerPrefs, so the tutorial flag must be set after it.
            Level.Load();
            if (tutorialDone)
                PlayerPrefs.SetInt("HasBeenThroughGamePlayTutorial", 1);
            GameObject route = Level.Add("Route");
            // The point lies 20 units ahead, a 5 s walk at speed 4, and faces yaw 90; after 6 s
            // the guard is staying there.
            Level.Waypoint(route, new Vector3(0, 0, 20), 5).transform.rotation = Quaternion.Euler(0, 90, 0);
            PrisonerBehaviour guard = Level.Character("Guard", Vector3.zero, route);
            Constants.BeginPressed = true;

            Engine.Run(6);
            Assert.Equal(tutorialDone ? 0 : 90, guard.transform.rotation.eulerAngles.y, 1.5f);
        }
    }

    [Fact]
    public void PlayerFireSendsACharacterToItsPanicPointOnceButNotWhileItIsDisabled()
    {
        GameObject route = Level.Add("Route");
        Level.Waypoint(route, new Vector3(0, 0, 20), 1);
        Level.Waypoint(route, new Vector3(20, 0, 20), 1);
        Point cover = Level.Waypoint(Level.Add("Cover"), new Vector3(-20, 0, 0), 0.5f, Point.Anim.NONE, Point.Transition.MALERUN);
        PrisonerBehaviour guard = Level.Character("Guard", Vector3.zero, route);
        PrisonerBehaviour disabled = Level.Character("Disabled", Vector3.zero, route);
        guard.PanicPoint = disabled.PanicPoint = cover;
        NavMeshAgent agent = guard.GetComponent<NavMeshAgent>();
        MouseLook mouseLook = player.GetComponent<MouseLook>();
        Constants.BeginPressed = true;
        Engine.Run(1);

        // Disabled only while the event fires, so it misses the shot though it is enabled again
        // before the next frame.
        disabled.enabled = false;
        mouseLook.TriggerPanic();
        disabled.enabled = true;
        Engine.Frame();
        Assert.Equal(cover.transform.position, agent.destination);
        Assert.Equal(7, State(guard));
        Assert.NotEqual(cover.transform.position, disabled.GetComponent<NavMeshAgent>().destination);

        // It reaches cover, stays its 0.5 s and moves over 10 units away; a second shot then no
        // longer sends it back.
        Assert.True(RunUntil(() => Vector3.Distance(guard.transform.position, cover.transform.position) <= 5, 10));
        Assert.True(RunUntil(() => Vector3.Distance(guard.transform.position, cover.transform.position) > 10, 10));
        mouseLook.TriggerPanic();
        Engine.Frame();
        Assert.NotEqual(cover.transform.position, agent.destination);
    }

    PrisonerBehaviour Gunman(string name, Vector3 position)
    {
        PrisonerBehaviour gunman = Level.Character(name, position, Post(position));
        gunman.canShoot = true;
        gunman.loop = false;
        // The shoot point is 20 units toward -z, with a 100 s stay.
        gunman.ShootPoint = Level.Waypoint(Level.Add(name + " Cover"), position + new Vector3(0, 0, -20), 100);
        return gunman;
    }

    [Fact]
    public void OnPlayerFireAGunmanRunsToItsShootPointAndShootsOnceASecondUntilItsTargetIsDown()
    {
        // With the flag set the gunmen keep their aim instead of turning to their shoot points'
        // facing, so the final yaws test the aim.
        PlayerPrefs.SetInt("HasBeenThroughGamePlayTutorial", 1);
        // One point is lost per shot, so three shots bring the player to 0.
        player.playerCurrentHealth = 3;
        PrisonerBehaviour atPlayer = Gunman("At Player", new Vector3(-10, 0, 40));
        atPlayer.MuzzleFlash = Level.Add("Muzzle Flash", atPlayer.transform);
        atPlayer.fireSound = atPlayer.gameObject.AddComponent<AudioSource>();
        PrisonerBehaviour atTarget = Gunman("At Target", new Vector3(10, 0, 40));
        EnemyScript target = Level.Add("Target", null, new Vector3(40, 0, 60)).AddComponent<EnemyScript>();
        target.currentHealth = 2;
        atTarget.ShootingTarget = target.transform;
        Constants.BeginPressed = true;
        Engine.Run(1);

        player.GetComponent<MouseLook>().TriggerPanic();
        Engine.Frame();
        Assert.Equal(7, State(atPlayer));
        // 20 units at speed 5.5 take under 4 s; State 28 marks the first shot, with the flash
        // shown and the sound playing.
        Assert.True(RunUntil(() => State(atPlayer) == 28, 10));
        Assert.True(atPlayer.MuzzleFlash.activeSelf);
        Assert.True(atPlayer.fireSound.isPlaying);
        Assert.Equal(2, player.playerCurrentHealth);
        Engine.Run(1.1f);
        Assert.Equal(1, player.playerCurrentHealth);

        // Five seconds on, the player and the target both end at 0 rather than below, and the
        // second gunman has stopped.
        Engine.Run(5);
        Assert.Equal(0, player.playerCurrentHealth);
        Assert.Equal(0, target.currentHealth);
        Assert.False(atTarget.isShooting);
        Assert.Equal(Yaw(atPlayer, player.transform.position), atPlayer.transform.rotation.eulerAngles.y, 5f);
        Assert.Equal(Yaw(atTarget, target.transform.position), atTarget.transform.rotation.eulerAngles.y, 5f);
    }

    [Fact]
    public void AVehicleEnemyStaysPutAndOnEachShotTurnsAndShootsAtThePlayer()
    {
        PrisonerBehaviour truck = Level.Character("Truck", new Vector3(20, 0, 20), null);
        truck.IsVehicleEnemy = true;
        truck.canShoot = true;
        truck.shootDamage = 10;
        PrisonerBehaviour gunTruck = Level.Character("Gun Truck", new Vector3(-20, 0, 20), null);
        gunTruck.IsVehicleEnemy = true;
        gunTruck.canShoot = true;
        gunTruck.shootDamage = 10;
        EnemyScript target = Level.Add("Target", null, new Vector3(-40, 0, 40)).AddComponent<EnemyScript>();
        gunTruck.ShootingTarget = target.transform;
        MouseLook mouseLook = player.GetComponent<MouseLook>();
        Constants.BeginPressed = true;
        Engine.Run(1);

        // Each shot hits at once, with no frame between: 10 damage takes the player from 100 to
        // 90, then 80.
        mouseLook.TriggerPanic();
        Assert.Equal(90, player.playerCurrentHealth);
        mouseLook.TriggerPanic();
        Assert.Equal(80, player.playerCurrentHealth);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(20, 0, 20), truck.transform.position);
        Assert.Equal(Yaw(truck, player.transform.position), truck.transform.rotation.eulerAngles.y, 1.5f);

        // The second shot restarts the fire loop; it does not add a second one.
        Engine.Run(0.6f);
        // 1.1 s after the second shot the one fire loop has added one hit: the player is at 70 and
        // the target, hit three times by the gun truck, is at 100 - 30 = 70.
        Assert.Equal(70, player.playerCurrentHealth);
        Assert.Equal(70, target.currentHealth);
        gunTruck.GetComponent<EnemyScript>().setDamage(100, gunTruck.transform.position);
        Engine.Run(1);
        Assert.Equal(70, target.currentHealth);
    }

    [Fact]
    public void AnAttackerFreezesItsVictimThenHitsItForHitEnemyTimeRaisingThePanicAndStops()
    {
        PrisonerBehaviour victim = Level.Character("Victim", new Vector3(20, 0, 0), Post(new Vector3(20, 0, 0)));
        victim.gameObject.AddComponent<Point>();
        PrisonerBehaviour attacker = Level.Character("Attacker", Vector3.zero, Post(Vector3.zero));
        attacker.enemyTarget = victim.transform;
        attacker.AttackAfterTime = 1;
        attacker.HitEnemyTime = 2;
        int shots = 0;
        System.Action count = () => shots++;
        MouseLook.PlayerFire += count;
        Constants.BeginPressed = true;

        // With AttackAfterTime 1, by 1.2 s the victim is frozen: State 26, speed 0.
        Engine.Run(1.2f);
        Assert.Equal(26, State(victim));
        Assert.Equal(0, victim.GetComponent<NavMeshAgent>().speed);
        Assert.True(RunUntil(() => shots > 0, 10));
        Assert.Contains(State(attacker), new[] { 14, 15, 17 });
        Assert.Equal(Yaw(victim, attacker.transform.position), victim.transform.rotation.eulerAngles.y, 5f);

        // Past HitEnemyTime 2 the attacker holds its last state for at least another second.
        Engine.Run(2.1f);
        int finalBlow = State(attacker);
        Assert.False(RunUntil(() => State(attacker) != finalBlow, 1));
        // PlayerFire is static and outlives the level, so the counting handler is removed.
        MouseLook.PlayerFire -= count;
    }

    [Fact]
    public void AThiefIgnoresShotsUntilItSnatchesThenFleesAndItsVictimChasesIt()
    {
        PrisonerBehaviour victim = Level.Character("Victim", new Vector3(20, 0, 0), Post(new Vector3(20, 0, 0)));
        victim.gameObject.AddComponent<Point>().PlayAnimation = Point.Anim.SNACKPURSE;
        victim.CarryItem = Level.Add("Purse", victim.transform);
        PrisonerBehaviour thief = Level.Character("Thief", Vector3.zero, Post(Vector3.zero));
        thief.gameObject.AddComponent<Point>().ArrivePointAnim = Point.Transition.MALERUN;
        thief.isThief = true;
        thief.enemyTarget = victim.transform;
        thief.stolenItem = Level.Add("Stolen Purse", thief.transform);
        thief.stolenItem.SetActive(false);
        thief.PanicPoint = Level.Waypoint(Level.Add("Hideout"), new Vector3(-40, 0, 0));
        NavMeshAgent thiefAgent = thief.GetComponent<NavMeshAgent>();
        NavMeshAgent victimAgent = victim.GetComponent<NavMeshAgent>();
        Constants.BeginPressed = true;
        Engine.Run(1);

        // The shot sends the thief to the victim, not to its hideout.
        player.GetComponent<MouseLook>().TriggerPanic();
        Engine.Frame();
        Assert.Equal(victim.transform.position, thiefAgent.destination);
        Assert.True(RunUntil(() => State(thief) == 16, 10));
        Assert.Equal(19, State(victim));
        Assert.Equal(0, victimAgent.speed);
        Assert.False(victim.CarryItem.activeSelf);
        Assert.True(thief.stolenItem.activeSelf);
        Engine.Frame();
        // Only on the frame after the snatch does the thief head for the hideout.
        Assert.Equal(thief.PanicPoint.transform.position, thiefAgent.destination);

        Engine.Run(2.5f);
        Assert.True(Vector3.Distance(victimAgent.destination, thief.transform.position) < 0.5f);
        Assert.True(victim.transform.position.x < 19);
    }

    [Fact]
    public void ThePointerPointsAtALiveEnemyOnTheRingOnlyWhilePlayIsOn()
    {
        // Each pointer target sits 2 units above its character, at height 0, level with the camera
        // at the origin.
        PrisonerBehaviour enemy = Level.Character("Enemy", new Vector3(50, -2, 10), Post(new Vector3(50, -2, 10)));
        enemy.gameObject.AddComponent<IdentifyEnemy>();
        PrisonerBehaviour civilian = Level.Character("Civilian", new Vector3(-50, -2, 10), Post(new Vector3(-50, -2, 10)));
        civilian.GetComponent<EnemyScript>().isCivilian = true;
        PrisonerBehaviour noTarget = Level.Character("No Target", new Vector3(0, -2, 20), Post(new Vector3(0, -2, 20)));
        noTarget.transform.FindChild(PrisonerBehaviour.PointerTargetTag).name = "Head";
        Engine.Frame();
        Assert.Empty(GUI.drawn);

        Constants.BeginPressed = true;
        Engine.Frame();
        var drawn = Assert.Single(GUI.drawn);
        Assert.Same(enemy.Indicator, drawn.image);
        // The 32 by 32 indicator's centre is its corner plus 16; the test expects it 187.5 px
        // right of the centre of the 800 by 600 screen and level with it.
        Vector2 fromCentre = new Vector2(drawn.position.x + 16 - Screen.width / 2f, drawn.position.y + 16 - Screen.height / 2f);
        Assert.Equal(375f / 2, fromCentre.x, 0.01f);
        Assert.Equal(0, fromCentre.y, 0.01f);

        // Each flag hides the pointer for a frame and clearing it restores it; the count goes back
        // to 1, the one enemy LMC counted at Start.
        System.Action<bool>[] stops = {
            on => Methods.isPausedVar = on, on => Constants.isGameOver = on, on => Constants.LevelFail = on,
            on => Constants.MenuFromPause = on, on => LMC.g_enemyUnitsRemaining = on ? 0 : 1 };
        foreach (System.Action<bool> stop in stops)
        {
            stop(true);
            Engine.Frame();
            Assert.Empty(GUI.drawn);
            stop(false);
            Engine.Frame();
            Assert.Single(GUI.drawn);
        }
        // Killing the enemy also drops LMC's count to 0 through IdentifyEnemy.
        enemy.GetComponent<EnemyScript>().setDamage(100, enemy.transform.position);
        Engine.Frame();
        Assert.Empty(GUI.drawn);
    }

    [Fact]
    public void DancingPlaysTheSillyLaughUntilTheNextLeg()
    {
        GameObject route = Level.Add("Route");
        Level.Waypoint(route, new Vector3(20, 0, 0), 1, Point.Anim.DANCE);
        Point next = Level.Waypoint(route, new Vector3(20, 0, 20));
        PrisonerBehaviour dancer = Level.Character("Dancer", Vector3.zero, route);
        // Level.Load gave the SoundManager one AudioSource, index 0, for SILLYLAUGH.
        AudioSource laugh = SoundManager.GetInstance().sounds[(int)SoundManager.Sound.SILLYLAUGH];
        Constants.BeginPressed = true;

        Assert.True(RunUntil(() => State(dancer) == 36, 10));
        Assert.True(laugh.isPlaying);
        Assert.True(RunUntil(() => dancer.GetComponent<NavMeshAgent>().destination.Equals(next.transform.position), 5));
        // A stub sound plays until Stop, so false here means moving on to the next point stopped
        // it.
        Assert.False(laugh.isPlaying);
    }
}
