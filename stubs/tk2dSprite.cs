// Stand-in for 2D Toolkit's tk2dSprite: it keeps the sprite's scale and draws nothing.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = Vector3.one;
}
