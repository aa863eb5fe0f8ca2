/*
 * Enables this camera once play begins, then after 3 s moves it under the main camera's parent,
 * tweens it to that camera's position over 2 s and deactivates it.
 */
using UnityEngine;
using System.Collections;

public class CameraSelfDisable : MonoBehaviour {
	
	GameObject mainCam;
	
	IEnumerator Start () {
		while(!Constants.BeginPressed){
			yield return new WaitForSeconds(0.1f);
		}
		gameObject.GetComponent<Camera>().enabled = true;
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		StartCoroutine ("AnimateCamera");
	}

	//Coroutine to disable the game obj
	IEnumerator AnimateCamera()
	{

		 float waitTime = 3.0f;
		
		yield return new WaitForSeconds (waitTime);
		gameObject.transform.parent = mainCam.transform.parent;
		LeanTween.move (gameObject, mainCam.transform.position, 2f).setEase(LeanTweenType.linear) ;
		// Lerp clamps t to 1, so the rotation matches the main camera at once.
		transform.rotation = Quaternion.Lerp (transform.rotation, mainCam.transform.rotation, 2f);
		yield return new WaitForSeconds (2.5f);
		gameObject.SetActive (false);
	}

	void Update () {
	
	}
}
