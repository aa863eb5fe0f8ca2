/*
 * Each test builds a small scene with Level.Add, attaches the components under test, steps time
 * with Engine.Run or single frames with Engine.Frame, and asserts on transforms, activity and
 * counters. The four tests cover the boss marker moving into the HUD and pulsing on death, the
 * intro camera gliding to the main camera, the blood splat placed and grown on an enemy's death,
 * and the marked-enemy count. Components are attached before the first step; damage or flags come
 * afterwards.
 */
using UnityEngine;
using Xunit;

public class SceneScriptTests : LevelTest
{
    [Fact]
    public void TheBossMarkerJoinsTheHudAndPulsesEliminatedOnceWhenTheBossDies()
    {
        GameObject hud = Level.Add("HUD");
        GameObject hudItems = Level.Add("HUD Items", hud.transform);
        hud.AddComponent<HudScript>().hudItems = hudItems;
        GameObject frame = Level.Add("Boss Marker Frame");
        GameObject marker = Level.Add("Boss Marker", frame.transform);
        tk2dSprite sprite = marker.AddComponent<tk2dSprite>();
        BossTarget bossTarget = marker.AddComponent<BossTarget>();
        GameObject eliminated = Level.Add("Eliminated", marker.transform);
        // Starting inactive lets the test show that the boss's death is what turns it on.
        eliminated.SetActive(false);
        bossTarget.Enemy = Level.Add("Boss").AddComponent<EnemyScript>();

        // One step is enough for the marker's sprite scale to become 0.8 and for its frame to be
        // reparented under HUD Items.
        Engine.Run(1);
        Assert.Equal(0.8f, sprite.scale.x);
        Assert.Same(hudItems.transform, frame.transform.parent);
        Assert.False(eliminated.activeSelf);

        bossTarget.Enemy.setDamage(100, Vector3.zero);
        float largest = 0;
        // Sampling 150 frames records the pulse's peak of about 2, and the last frame shows it
        // resting back at 1.
        for (int i = 0; i < 150; i++)
        {
            Engine.Frame();
            largest = System.Math.Max(largest, eliminated.transform.localScale.x);
        }
        Assert.True(eliminated.activeSelf);
        Assert.Equal(2, largest, 0.05f);
        Assert.Equal(1, eliminated.transform.localScale.x, 0.01f);
    }

    [Fact]
    public void TheIntroCameraWaitsForBeginThenGlidesToTheMainCameraAndTurnsItselfOff()
    {
        player.transform.position = new Vector3(5, 0, 5);
        player.transform.rotation = Quaternion.Euler(0, 45, 0);
        Transform mainCamera = Camera.main.transform;
        GameObject intro = Level.Add("Intro Camera", null, new Vector3(0, 30, -40));
        Camera camera = intro.AddComponent<Camera>();
        // The camera stays disabled until Constants.BeginPressed is set, as the check after
        // Engine.Run(1) shows.
        camera.enabled = false;
        intro.AddComponent<CameraSelfDisable>();

        Engine.Run(1);
        Assert.False(camera.enabled);
        Constants.BeginPressed = true;
        Engine.Run(0.2f);
        Assert.True(camera.enabled);

        // Times add up from Begin: still unparented at 3.0, then by 3.2 under the main camera's
        // parent with the player's 45 degree yaw.
        Engine.Run(2.8f);
        Assert.Null(intro.transform.parent);
        Engine.Run(0.2f);
        Assert.Same(mainCamera.parent, intro.transform.parent);
        Assert.Equal(45, intro.transform.rotation.eulerAngles.y, 0.01f);
        Engine.Run(1);
        // At 4.2 it is partway there, at 5.4 on the main camera but still active, and by 5.8
        // inactive.
        Assert.InRange(Vector3.Distance(intro.transform.position, mainCamera.position), 10, 40);
        Engine.Run(1.2f);
        Assert.Equal(0, Vector3.Distance(intro.transform.position, mainCamera.position), 0.01f);
        Assert.True(intro.activeSelf);
        Engine.Run(0.4f);
        Assert.False(intro.activeSelf);
    }

    [Fact]
    public void BloodSpillsFlatWhereTheEnemyDiesStaysThereAndGrowsIndoorsToHalfSize()
    {
        // Both cases build fresh objects in the same test, so only their expected sizes differ.
        foreach (bool indoor in new[] { false, true })
        {
            GameObject street = Level.Add("Street");
            GameObject enemy = Level.Add("Enemy", Level.Add("Group", street.transform).transform, new Vector3(10, 0, 10));
            bloodSpillScript blood = enemy.AddComponent<bloodSpillScript>();
            blood.is_indoor_enemy = indoor;
            blood.bloodSpill = Level.Add("Blood Splat", enemy.transform, new Vector3(10, 1, 10));
            tk2dSprite sprite = blood.bloodSpill.AddComponent<tk2dSprite>();
            Transform splat = blood.bloodSpill.transform;
            Engine.Frame();
            // The splat has zero scale before death, so it is hidden.
            Assert.Equal(Vector3.zero, splat.localScale);

            enemy.AddComponent<EnemyScript>().setDamage(100, enemy.transform.position);
            // After death it sits at the enemy's position rather than its own y of 1, faces
            // straight down, and belongs to the street, not the group.
            Assert.Equal(enemy.transform.position, splat.position);
            Assert.Equal(-1, splat.forward.y, 0.001f);
            Assert.Same(street.transform, splat.parent);
            // Moving the group leaves the splat at (10,0,10), which proves it no longer follows
            // the enemy.
            enemy.transform.parent.position = new Vector3(50, 0, 50);
            Assert.Equal(new Vector3(10, 0, 10), splat.position);

            // After one more unit it is at most half this size; after four in total it lies
            // between half and full.
            float most = indoor ? 0.4f : 0.8f;
            Engine.Run(1);
            Assert.InRange(splat.localScale.x, 0.01f, most * 0.5f + 0.01f);
            Engine.Run(3);
            foreach (float size in new[] { splat.localScale.x, splat.localScale.y, splat.localScale.z })
                Assert.InRange(size, most / 2, most);
            Assert.Equal(indoor ? 0.01f : 0.02f, sprite.scale.x);
        }
    }

    [Fact]
    public void TheEnemyCountHoldsTheMarkedEnemiesAndDropsOnceAsEachDies()
    {
        EnemyScript marked = Level.Add("Marked").AddComponent<EnemyScript>();
        marked.gameObject.AddComponent<IdentifyEnemy>();
        Level.Add("Marked too").AddComponent<EnemyScript>().gameObject.AddComponent<IdentifyEnemy>();
        EnemyScript unmarked = Level.Add("Unmarked").AddComponent<EnemyScript>();
        Engine.Frame();
        Assert.Equal(2, LMC.g_enemyUnitsRemaining);

        unmarked.setDamage(100, Vector3.zero);
        Assert.Equal(2, LMC.g_enemyUnitsRemaining);
        // One 60-point hit leaves the count unchanged; after two more it has dropped by exactly
        // one, not two.
        marked.setDamage(60, Vector3.zero);
        Assert.Equal(2, LMC.g_enemyUnitsRemaining);
        marked.setDamage(60, Vector3.zero);
        marked.setDamage(60, Vector3.zero);
        Assert.Equal(1, LMC.g_enemyUnitsRemaining);
    }
}
