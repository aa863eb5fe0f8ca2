/*
 * Every object below is built before the first frame, and components only wake at the next
 * Engine.Frame, so the fields set here are already in place when Start runs. The boss and the
 * guard carry IdentifyEnemy and the gunman does not, so LMC counts two enemies and the boss's
 * death leaves one.
 */
using UnityEngine;

// Plays the host's part: loads one small level in code, presses Begin, runs the frame loop, kills
// the boss with the player's shot at 7 s and prints the level once a second of game time.
PlayerScript player = Level.Load();
player.transform.position = new Vector3(0, 2, 0);

GameObject intro = Level.Add("Intro Camera", null, new Vector3(0, 30, -40));
intro.AddComponent<Camera>().enabled = false;
intro.AddComponent<CameraSelfDisable>();

GameObject hud = Level.Add("HUD");
hud.AddComponent<HudScript>().hudItems = Level.Add("HUD Items", hud.transform);
GameObject marker = Level.Add("Boss Marker", Level.Add("Boss Marker Frame").transform);
marker.AddComponent<tk2dSprite>();
BossTarget bossTarget = marker.AddComponent<BossTarget>();
// Starts inactive; the printout reads its activeSelf to report the boss as eliminated or alive.
GameObject eliminated = Level.Add("Eliminated", marker.transform);
eliminated.SetActive(false);

// Add sets the parent before the position, and Transform keeps world positions, so the boss stands
// at (10, 0, 40) in world space under Town and Rooftop.
GameObject boss = Level.Add("Boss", Level.Add("Rooftop", Level.Add("Town").transform).transform, new Vector3(10, 0, 40));
bossTarget.Enemy = boss.AddComponent<EnemyScript>();
boss.AddComponent<IdentifyEnemy>();
bloodSpillScript blood = boss.AddComponent<bloodSpillScript>();
blood.bloodSpill = Level.Add("Blood Splat", boss.transform, boss.transform.position);
blood.bloodSpill.AddComponent<tk2dSprite>();

GameObject route = Level.Add("Guard Route");
Level.Waypoint(route, new Vector3(-20, 0, 30), 1, Point.Anim.WAVE);
Level.Waypoint(route, new Vector3(-20, 0, 50), 1, Point.Anim.NONE, Point.Transition.SNEAK);
Level.Waypoint(route, new Vector3(0, 0, 50), 2, Point.Anim.SIT);
PrisonerBehaviour guard = Level.Character("Guard", new Vector3(0, 0, 30), route);
guard.PanicPoint = Level.Waypoint(Level.Add("Guard Cover"), new Vector3(-40, 0, 60), 5, Point.Anim.DUCK, Point.Transition.MALERUN);
guard.gameObject.AddComponent<IdentifyEnemy>();

GameObject post = Level.Add("Gunman Post");
// A single point with a 30 s stay keeps the gunman at its post.
Level.Waypoint(post, new Vector3(20, 0, 60), 30);
PrisonerBehaviour gunman = Level.Character("Gunman", new Vector3(20, 0, 60), post);
gunman.canShoot = true;
gunman.shootDamage = 5;
gunman.ShootPoint = Level.Waypoint(Level.Add("Gunman Cover"), new Vector3(30, 0, 40), 30);
// Turns the shoot point toward the player's position set at the top, so that line must come first.
gunman.ShootPoint.transform.rotation = Quaternion.LookRotation(player.transform.position - gunman.ShootPoint.transform.position);

Constants.BeginPressed = true;
for (int second = 1; second <= 14; second++)
{
    // The check comes before that second's Engine.Run, so with seconds 1 to 7 already played the
    // shot lands at game time 7 s.
    if (second == 8)
    {
        System.Console.WriteLine("t=7s: the player shoots the boss");
        // 100 damage takes the boss from 100 to 0: EnemyScript spills its blood and, since the
        // boss has IdentifyEnemy, the count drops from 2 to 1.
        bossTarget.Enemy.setDamage(100, boss.transform.position);
        player.GetComponent<MouseLook>().TriggerPanic();
    }
    // One second is 50 frames at the stub's 0.02 s step.
    Engine.Run(1);
    System.Console.WriteLine("t=" + second + "s");
    foreach (PrisonerBehaviour character in new[] { guard, gunman })
        System.Console.WriteLine("  " + character.name + " at " + character.transform.position + ", State " + character.animator.GetInteger("State"));
    // GUI.drawn is cleared before each frame's OnGUI, so this lists only the last frame's drawing.
    foreach (var drawn in GUI.drawn)
        System.Console.WriteLine("  " + drawn.image.name + " drawn at (" + drawn.position.x.ToString("F0") + ", " + drawn.position.y.ToString("F0") + ")");
    System.Console.WriteLine("  boss marker: " + (eliminated.activeSelf ? "Eliminated" : "alive") + ", blood splat scale " + blood.bloodSpill.transform.localScale
        + ", enemies left " + LMC.g_enemyUnitsRemaining + ", player health " + player.playerCurrentHealth);
}
