/*
 * Hands this strip's score text, needle RectTransform and vehicle and emergency count texts to the
 * score manager, calls DoneSettingReferences once all are set, then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayStripScript : MonoBehaviour
	{
	public Text scoreView;
	public Text vehicleCountView;
	public Text emergencyCountView;
	public Image scoreNeedle;
	
	void Start()
		{
		if(scoreView == null)
			Debug.Log("scoreViewproblem");

		ScoreManagerScript.scoreManager.scoreView = scoreView;
		ScoreManagerScript.scoreManager.scoreNeedle = scoreNeedle.GetComponent<RectTransform>();
		ScoreManagerScript.scoreManager.vehiclesPassedView = vehicleCountView;
		ScoreManagerScript.scoreManager.emergencyPassedView = emergencyCountView;
		ScoreManagerScript.scoreManager.DoneSettingReferences();
		
		Destroy(this);
		}
	}
