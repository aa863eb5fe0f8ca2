/*
 * Holds the object that carries the HUD's items.
 */
using UnityEngine;

public class HudScript : MonoBehaviour
{
    public GameObject hudItems;
}
