/*
 * On a trigger hit from a Bullet-tagged collider, the target hides itself, plays the cube sound
 * and bonus effect, adds 50 cubes, refreshes the UI, calls returnBonusGame and destroys the
 * bullet.
 */
using UnityEngine;

public class BonusTarget : MonoBehaviour{

	void OnTriggerEnter (Collider col) 
	{
		if (col.transform.CompareTag ("Bullet")) {
			GameManager.gManager.transformAS.PlayOneShot (GameManager.gManager.Sound [GameManager.CUBE]);

			gameObject.SetActive (false);

			GameManager.gManager.EffBonusHit.transform.localPosition = gameObject.transform.position;
			GameManager.gManager.EffBonusHit.SetActive (true);

			GameManager.gManager.nCube += 50;
			// Saving under HaveCube keeps the new total across sessions.
			PlayerPrefs.SetInt ("HaveCube", GameManager.gManager.nCube);
			GameManager.gManager.SettingGameUI ();

			GameManager.gManager.returnBonusGame ();

			Destroy (col.gameObject);
		}
	}
}
