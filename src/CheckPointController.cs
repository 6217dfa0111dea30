/*
 * When the player enters, saves this checkpoint's name and the current level time, unless there is
 * no MenuManager or the rider has crashed.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour {
	void OnTriggerEnter(Collider other)
	{
        if (MenuManager.Instance == null || MenuManager.Instance._Crashed)
            return;

		if (other.CompareTag ("Player")) {
			// The keys end with the level number, so level 3 uses CheckPoint3 and CheckPointTime3.
			PlayerPrefs.SetString ("CheckPoint" + MenuManager.Instance._LevelNumber, gameObject.name);
			PlayerPrefs.SetFloat ("CheckPointTime" + MenuManager.Instance._LevelNumber, MenuManager.Instance._LevelTimer); 
			PlayerPrefs.Save ();
			MenuManager.Instance._PlayButton.SavePlayTime ();
		}
	}
}
