using UnityEngine;

/// <summary>
/// The player's view; PlayerFire tells the characters that the player has fired.
/// </summary>
public class MouseLook : MonoBehaviour
{
    public static event System.Action PlayerFire;

    public void TriggerPanic()
    {
        if (PlayerFire != null)
            PlayerFire();
    }
}
