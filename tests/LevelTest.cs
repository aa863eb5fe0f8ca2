using System;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads a level of its own.
/// </summary>
public abstract class LevelTest
{
    protected readonly PlayerScript player = Level.Load();

    protected static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int i = (int)(seconds / Time.deltaTime); i > 0 && !done(); i--)
            Engine.Frame();
        return done();
    }

    /// <summary>
    /// A route of one point where its character stays.
    /// </summary>
    protected static GameObject Post(Vector3 position)
    {
        GameObject post = Level.Add("Post");
        Level.Waypoint(post, position, 100);
        return post;
    }

    protected static int State(PrisonerBehaviour character)
    {
        return character.GetComponentInChildren<Animator>().GetInteger("State");
    }

    protected static float Yaw(Component looker, Vector3 target)
    {
        return Quaternion.LookRotation(target - looker.transform.position).eulerAngles.y;
    }
}
