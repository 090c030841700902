using UnityEngine;

public class Target : MonoBehaviour{

	void OnTriggerEnter (Collider col) 
	{
		if (col.transform.CompareTag ("Bullet")) {
			GameManager.gManager.transformAS.PlayOneShot (GameManager.gManager.Sound [GameManager.HIT]);

			GameManager.gManager.EffHit.transform.position = gameObject.transform.position;
			GameManager.gManager.EffHit.SetActive (true);

			gameObject.SetActive (false);

			Destroy (col.gameObject);

			// Below the last stage the run moves on with one bullet; the last stage's target clears
			// the game.
			if (GameManager.gManager.nStage < GameManager.LAST_STAGE) {
				GameManager.gManager.nStage ++;
				GameManager.gManager.nBulletCount = 1;
				GameManager.gManager.SetStage ();
			} else {
				GameManager.gManager.EffClear.transform.position = gameObject.transform.position;
				GameManager.gManager.EffClear.SetActive (true);
				GameManager.gManager.All_StageClear ();
			}
		}
	}
}
