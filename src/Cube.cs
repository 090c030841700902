/*
 * On a trigger hit from a Bullet-tagged collider, a cube hides itself, plays the cube sound and a
 * hit effect, adds to the saved cube total, refreshes the UI and passes itself to HitCube.
 */
using UnityEngine;

public class Cube : MonoBehaviour{

	void OnTriggerEnter (Collider col) 
	{
		if (col.transform.CompareTag ("Bullet")) {
			GameManager.gManager.transformAS.PlayOneShot (GameManager.gManager.Sound [GameManager.CUBE]);

			gameObject.SetActive (false);

			// Names starting with "Big" earn 5 cubes and the big effect, others 1. Substring(0, 3)
			// needs a name of at least three characters.
			if (gameObject.transform.name.Substring (0, 3) == "Big") {
				GameManager.gManager.EffBigCubeHit.transform.position = gameObject.transform.position;
				GameManager.gManager.EffBigCubeHit.SetActive (true);
				GameManager.gManager.nCube += 5;
			} else {
				GameManager.gManager.EffCubeHit.transform.position = gameObject.transform.position;
				GameManager.gManager.EffCubeHit.SetActive (true);
				GameManager.gManager.nCube ++;
			}

			PlayerPrefs.SetInt ("HaveCube", GameManager.gManager.nCube);

			GameManager.gManager.SettingGameUI ();

			GameManager.gManager.HitCube (gameObject);
		}
	}
}
