using UnityEngine;

/// <summary>
/// A waypoint: how a character walks to it, how long it stays and what it plays there.
/// </summary>
public class Point : MonoBehaviour
{
    public enum Transition { NONE, MALERUN, FEMALEWALK, FEMALERUN, FREAKOUT, BriefCaseWalk, SNEAK, CAUTIOUSWALK, CLIMBING }
    public enum Anim { NONE, WARNING, ANGRYMODE, WAVE, POINT, TALK, SHRUG, BriefCasePick, HandShake, DUCKDUEFEAR, DANCE, HITREACTION, HOSTAGE, HOSTAGEREACTION, DUCK, CONVERSATION, SCARED, GolfShot, SIT, BOMBPLANT, SNACKPURSE }

    public float stayTime;
    public Transition ArrivePointAnim;
    public Anim PlayAnimation;
}
