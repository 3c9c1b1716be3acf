/*
 * Serializable save record that holds totals, progress, the two music toggles and one LevelData
 * entry per level.
 */
using UnityEngine;

[System.Serializable]
public class GameData 
{
    public int totalScore, totalShields, unlockedLevel, lastLevelPlayed;
	public bool foreMusicState , backMusicState;
	public LevelData[] levelData;

    /// <summary>
    /// Both music toggles start on, and levelData gets noOfLevels new entries so none of them is
    /// null; zero levels gives an empty array.
    /// </summary>
    public GameData(int _totalScore , int _totalShields , int _unlockedLevel , int _lastLevelPlayed , int noOfLevels)
    {
        totalScore = _totalScore;
        totalShields = _totalShields;
        unlockedLevel = _unlockedLevel;
        lastLevelPlayed = _lastLevelPlayed;
		foreMusicState = backMusicState = true;

		levelData = new LevelData[noOfLevels];
		for(int i=0;i<noOfLevels;i++)
		{
			levelData[i] = new LevelData();
		}
    }
}
