using UnityEngine;

/// <summary>
/// Builds in code what a scene of the game holds; the example and the tests load their levels
/// through it.
/// </summary>
public static class Level
{
    /// <summary>
    /// Unloads the last level and resets the game's state, then adds the player with the main
    /// camera, the sound manager and the enemy count.
    /// </summary>
    public static PlayerScript Load()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        Constants.BeginPressed = Constants.isGameOver = Constants.LevelFail = Constants.MenuFromPause = false;
        Methods.isPausedVar = false;

        GameObject player = Add("Player");
        player.AddComponent<MouseLook>();
        GameObject mainCamera = Add("Main Camera", player.transform);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        SoundManager sounds = Add("SoundManager").AddComponent<SoundManager>();
        sounds.sounds = new AudioSource[] { sounds.gameObject.AddComponent<AudioSource>() };
        Add("LMC").AddComponent<LMC>();
        return player.AddComponent<PlayerScript>();
    }

    public static GameObject Add(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    public static Point Waypoint(GameObject route, Vector3 position, float stayTime = 0, Point.Anim play = Point.Anim.NONE, Point.Transition arrive = Point.Transition.NONE)
    {
        Point point = Add("Point", route.transform, position).AddComponent<Point>();
        point.stayTime = stayTime;
        point.PlayAnimation = play;
        point.ArrivePointAnim = arrive;
        return point;
    }

    /// <summary>
    /// A character as the game's prefab holds it: health, agent, collider, animated model, the
    /// pointer's target and the behaviour that walks route.
    /// </summary>
    public static PrisonerBehaviour Character(string name, Vector3 position, GameObject route)
    {
        GameObject go = Add(name, null, position);
        go.AddComponent<EnemyScript>();
        go.AddComponent<NavMeshAgent>().speed = 4;
        go.AddComponent<CapsuleCollider>().center = Vector3.up;
        Add("Model", go.transform, position).AddComponent<Animator>();
        Add(PrisonerBehaviour.PointerTargetTag, go.transform, position + Vector3.up * 2);
        PrisonerBehaviour character = go.AddComponent<PrisonerBehaviour>();
        character.TargetGO = route;
        character.Indicator = new Texture { name = name + " pointer" };
        character.IndicatorDimension = new Vector2(32, 32);
        return character;
    }
}
