using UnityEngine;

/// <summary>
/// Health of a character; at death it spills its blood and, if marked with IdentifyEnemy, leaves
/// the level's enemy count.
/// </summary>
public class EnemyScript : MonoBehaviour
{
    public float currentHealth = 100f;
    public bool isCivilian;

    public bool IsAlive
    {
        get { return currentHealth > 0; }
    }

    public bool IsDead
    {
        get { return !IsAlive; }
    }

    public void setDamage(float damage, Vector3 hitPoint)
    {
        // An enemy dies once.
        if (IsDead)
            return;

        currentHealth -= damage;
        if (IsDead)
        {
            bloodSpillScript blood = GetComponent<bloodSpillScript>();
            if (blood)
                blood.spillBlood(transform);
            if (GetComponent<IdentifyEnemy>())
                LMC.g_enemyUnitsRemaining--;
        }
    }
}
