/*
 * Serializable result for one level: the latest score and the counts of normal and emergency
 * vehicles passed, which SetValues sets together.
 */
using UnityEngine;

[System.Serializable]
public class LevelData
{
	public float latestScore;
	public int normalVehiclesPassed;
	public int emergencyVehiclesPassed;

	public void SetValues(float score , int normalVehicles , int emergencyVehicles)
	{
		latestScore = score;
		normalVehiclesPassed = normalVehicles;
		emergencyVehiclesPassed = emergencyVehicles;
	}
}
