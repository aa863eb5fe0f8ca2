/*
 * Positions and grows a blood-spill sprite: Start hides it at zero scale, and spillBlood moves it
 * to a transform, lays it flat and tweens it to a random size.
 */
using UnityEngine;

public class bloodSpillScript : MonoBehaviour {

	public GameObject bloodSpill;
	public bool is_indoor_enemy;

	void Start () {
	
		bloodSpill.transform.localScale = Vector3.zero;

	}

	void Update () {
	
	}
	public void spillBlood(Transform ObjectTrans ){
		if (ObjectTrans && bloodSpill) {
				
						bloodSpill.transform.parent = transform.parent.parent;
						bloodSpill.transform.position = new Vector3(ObjectTrans.position.x,ObjectTrans.position.y,ObjectTrans.position.z);
						bloodSpill.transform.rotation = Quaternion.Euler (90, 0, 0);
			// Indoor spills are half size: sprite scale 0.01 and 0.2 to 0.4 per axis, against 0.02
			// and 0.4 to 0.8 outdoors; each axis is drawn separately.
			if(!is_indoor_enemy){
				
				bloodSpill.GetComponent<tk2dSprite>().scale=new Vector3(0.02f,0.02f,0.02f);
				
				Vector3 targetScale = new Vector3(Random.Range(0.4f,0.8f), Random.Range(0.4f,0.8f), Random.Range(0.4f,0.8f));
				
				// The 4f selects the float overload, so the duration is any value from 2 to 4 s.
				LeanTween.scale(bloodSpill , targetScale, Random.Range(2, 4f));
			}else{
								
				bloodSpill.GetComponent<tk2dSprite>().scale=new Vector3(0.01f,0.01f,0.01f);
				
				Vector3 targetScale = new Vector3(Random.Range(0.2f,0.4f), Random.Range(0.2f,0.4f), Random.Range(0.2f,0.4f));
				
				LeanTween.scale(bloodSpill , targetScale, Random.Range(2, 4f));

			}
		}
	}
}
