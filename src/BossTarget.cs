/*
 * Boss marker on the HUD: Start shrinks its sprite and moves its parent under the HUD items; once
 * Enemy is dead, Update shows the Eliminated child and pulses it.
 */
using UnityEngine;

public class BossTarget : MonoBehaviour {
    public EnemyScript Enemy;
    Transform Eliminated;
    bool hasAnimated = false;

    void Start () {
        
        GetComponent<tk2dSprite>().scale = new Vector3(0.8f, 0.8f, 0.8f);
        transform.parent.parent= FindObjectOfType<HudScript>().hudItems.transform;
        Eliminated = transform.FindChild("Eliminated");
    }
	
	void Update () {
        if(Eliminated && Enemy.IsDead)
        {
            Eliminated.gameObject.SetActive(true);
            Animate();
        }
	}
    void Animate()
    {
        // The flag keeps the pulse from restarting on later frames.
        if(!hasAnimated)
        {
            hasAnimated = true;
            LeanTween.scale(Eliminated.gameObject, Vector3.one * 2f, 0.5f).setLoopPingPong().setRepeat(2);
        }
    }
}
