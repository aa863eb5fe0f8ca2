/*
 * Holds the player's health; DamageHealth subtracts without clamping.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public float playerCurrentHealth = 100f;

    public void DamageHealth(float amount)
    {
        playerCurrentHealth -= amount;
    }
}
