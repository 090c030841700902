using UnityEngine;

public class Enemy : MonoBehaviour{

	void OnCollisionEnter (Collision col)
	{
		if (col.transform.CompareTag ("Bullet")) {
			GameManager.gManager.transformAS.PlayOneShot (GameManager.gManager.Sound [GameManager.HIT]);

			gameObject.SetActive (false);

			if (GameManager.gManager.nVibeOn > 0) // Vibration On
				Handheld.Vibrate (); 

			// Integer division picks the effect per band of 20 stages, e.g. stage 45 gives index
			// 2; stage 60, alone in the fourth band, takes the last effect.
			int nEff = Mathf.Min (GameManager.gManager.nStage / 20, GameManager.gManager.EffEnemyHit.Length - 1);
			GameManager.gManager.EffEnemyHit[nEff].transform.position = col.transform.position; 
			GameManager.gManager.EffEnemyHit[nEff].SetActive (true);

			// A missing "FinalStage" key reads as 0, so any positive stage sets the first record.
			if (GameManager.gManager.nStage > PlayerPrefs.GetInt ("FinalStage")) {
				GameManager.gManager.nFinalStage = GameManager.gManager.nStage;
				PlayerPrefs.SetInt ("FinalStage", GameManager.gManager.nStage);
			}

			GameManager.gManager.txGetScore.text = "STAGE " + GameManager.gManager.nStage.ToString();
			GameManager.gManager.SettingGameUI ();
			GameManager.gManager.DefeatGame (gameObject);

			// Destroys the bullet after the round ends, unlike the cube, which leaves it.
			Destroy (col.gameObject);
		}
	}
}
