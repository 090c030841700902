using UnityEngine;

public class Boss : MonoBehaviour{

	void OnCollisionEnter (Collision col)
	{
		if (col.transform.CompareTag ("Bullet")) {
			gameObject.SetActive (false);

			// The boss's name is its number, 0-9, the same index as its hit effect.
			int nBoss = int.Parse (gameObject.transform.name);
			GameManager.gManager.EffBossHit[nBoss].transform.position = gameObject.transform.position;
			GameManager.gManager.EffBossHit[nBoss].SetActive (true);

			Destroy (col.gameObject);

			// GameManager moves the run on once the reward popup is set.
			GameManager.gManager.KillBoss ();
		}
	}
}
