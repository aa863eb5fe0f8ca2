using UnityEngine;

/// <summary>
/// Counts the level's live enemies marked with IdentifyEnemy when the level starts.
/// </summary>
public class LMC : MonoBehaviour
{
    public static int g_enemyUnitsRemaining;

    void Start()
    {
        g_enemyUnitsRemaining = 0;
        foreach (IdentifyEnemy enemy in FindObjectsOfType<IdentifyEnemy>())
        {
            if (enemy.GetComponent<EnemyScript>().IsAlive)
                g_enemyUnitsRemaining++;
        }
    }
}
