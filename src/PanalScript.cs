/*
 * Shows a level's saved score and passed-vehicle counts on a panel and loads that level when play
 * is pressed. PopulatePanalFields must run first because it stores the level number that
 * PlayButtonClicked uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanalScript : MonoBehaviour {

	public Text levelScore;
	public Text normalVehicles;
	public Text emergencyVehicles;

	int _levelNo;

	public void PlayButtonClicked()
	{
		SoundManagerScript.soundManager.ButtonTapSound();

		ManagerScript.manager.LoadLevel (_levelNo);
	}

	public void PopulatePanalFields(int levelNo)
	{
		_levelNo = levelNo;
		// Level numbers start at 1, so level 1 reads index 0.
		LevelData levelData = ManagerScript.manager.gameData.levelData [levelNo - 1];

		if (levelData == null)
		{
			Debug.Log ("something is wrong with gameData, Level no " + levelNo);
			return;
		}

		// Adding string.Empty turns the numbers into text.
		levelScore.text = levelData.latestScore + string.Empty;
		normalVehicles.text = levelData.normalVehiclesPassed + string.Empty;
		emergencyVehicles.text = levelData.emergencyVehiclesPassed + string.Empty;
	}
}
