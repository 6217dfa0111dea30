/*
 * Labels a level-select button from saved PlayerPrefs progress and loads its level when clicked.
 * SetLevelNumber reads the progress keys to decide whether the level is locked, then shows either
 * the level number with its best time (or "No Score") or a locked notice. LoadLevel relies on that
 * decision, so SetLevelNumber must run first.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LevelButtonScript : MonoBehaviour
{
	private bool LevelLocked = true;
	public int LevelName;
	Text _Text;

	public void SetLevelNumber(int levelNumber)
	{
		_Text = GetComponentInChildren<Text>();

		LevelName = levelNumber;


		LevelLocked = true;

		// Any one of the four progress keys unlocks the level, and each only counts while its
		// matching MenuManager flag is set.
		if (LevelName <= PlayerPrefs.GetInt("levelMax") && MenuManager.lvlp1)
		{
			LevelLocked = false; Debug.Log("levelmax " + PlayerPrefs.GetInt("levelMax"));
		}

		if (LevelName <= PlayerPrefs.GetInt("levelMax1") && MenuManager.lvlp2) { Debug.Log("levelmax1 " + PlayerPrefs.GetInt("levelMax1")); LevelLocked = false; }
		if (LevelName <= PlayerPrefs.GetInt("levelMax2") && MenuManager.lvlp3) { Debug.Log("levelmax2 " + PlayerPrefs.GetInt("levelMax2")); LevelLocked = false; }
		if (LevelName <= PlayerPrefs.GetInt("levelMax3") && MenuManager.lvlp4) { Debug.Log("levelmax3 " + PlayerPrefs.GetInt("levelMax3")); LevelLocked = false; }

		if (!LevelLocked)
		{
			_Text.text = "Level " + LevelName;

			if (PlayerPrefs.HasKey("best" + LevelName))
			{
				TimeSpan t = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("best" + LevelName));
				// For example, 75.456 seconds shows as 01:15:45; hours are dropped because only
				// the Minutes component is used.
				_Text.text += "\n\n" + string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, (t.Milliseconds / 10));
			}
			else
				_Text.text += " \n\n No Score";
		}
		else
			_Text.text = "Level \n\n" + LevelName + " - Locked";
	}

	public void LoadLevel()
	{
		MenuManager.Instance.PlayButtonSound();

		// The button sound has already played even when the level stays locked.
		if (!LevelLocked)
		{
			MenuManager.Instance.LoadLevel(LevelName);
		}
	}
}
