/*
 * Scoring for one gameplay level is kept in a persistent single object. On each gameplay scene
 * load it resets its counters from LevelInfo, and the traffic generator reports each departed
 * vehicle through UpdateVehicleCount. That call computes points (lower the longer the vehicle
 * waited, plus a per-road bonus), refreshes the text views and needle, then passes the totals to
 * ManagerScript.AdjustDifficulty. The view and needle references are assigned from outside, and
 * DoneSettingReferences must run after them and after the level load. ManagerScript turns
 * processVehicleRequests off after a crash or completion so later reports are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManagerScript : MonoBehaviour {
	
	/// <summary>
	/// The saved total needed by HavePointsToResume, and the amount DeductPoints removes.
	/// </summary>
	internal const int pointToResume = 200;
	
	public static ScoreManagerScript scoreManager;
	private GamePlayUIManagerScript gamePlayUIManager;
	
	
	
	internal Text scoreView;
	internal Text vehiclesPassedView;
	internal Text emergencyPassedView;
	internal RectTransform scoreNeedle;
	
	private Quaternion startRotation;
	/// <summary>
	/// Degrees per counted vehicle, so meeting every requirement sweeps the needle 210 degrees.
	/// </summary>
	private float totalNeedleRotationfactor;
	
	private string vehicleString;
	private string emergencyString;
	
	[SerializeField]
	private int requiredVehicles;
	
	[SerializeField]
	private  int requiredEmergencyVehicles;
	
	[SerializeField]
	internal int score;
	
	[SerializeField]
	internal int vehiclesPassed;
	[SerializeField]
	internal int emergencyVehiclesPassed;
	
	private int carPoints = 2;
	private int trainpoints = 5;
	private int bonusCarCount = 15;
	private int bonusPoints = 10;
	[SerializeField]
	private int maxCanWaitTime = 30;
	/// <summary>
	/// Points lost per second of waiting: carPoints / maxCanWaitTime = 2 / 30, about 0.067.
	/// </summary>
	private float waitingTimeConstant;
	
	[SerializeField]
	private int[] departedCarCount;
	
	[SerializeField]
	internal bool processVehicleRequests = true;
	
	/// <summary>
	/// The first instance persists as the static scoreManager; any later copy destroys itself.
	/// </summary>
	void Awake(){
		if(scoreManager == null){
			scoreManager = this;
			DontDestroyOnLoad(gameObject);
			return;
		}
		
		if(scoreManager != this){
			Destroy(gameObject);
			return ;
		}
	}
	
	
	void Start(){
		waitingTimeConstant = (float) carPoints / maxCanWaitTime;
	}
	
	//in gameplay each game has different no of road,requirement etc
	  
	
	
	
	void OnLevelWasLoaded(int levelNo){
	
		GameObject obj = GameObject.FindGameObjectWithTag("LevelInfo");
		
		//user is not in gameplay
		if(obj == null){
			return ;
		}
		
		gamePlayUIManager = GameObject.FindGameObjectWithTag("GamePlayUI").GetComponent<GamePlayUIManagerScript>();
		
		LevelInfo levelInfo = obj.GetComponent<LevelInfo>();
		
		score = 0;
		vehiclesPassed = 0;
		emergencyVehiclesPassed = 0;
		processVehicleRequests = true;
		departedCarCount = new int[levelInfo.getRoadCount()];
		
		
		
		requiredVehicles   = levelInfo.getTotalVehiclesNeeded();
		requiredEmergencyVehicles = levelInfo.getTotalEmergencyVehiclesNeeded();
		// Example: 20 vehicles plus 5 emergency vehicles gives 8.4 degrees per vehicle.
		totalNeedleRotationfactor = 210f /(requiredVehicles + requiredEmergencyVehicles);
		
	}
	
	private void UpdateStatViews(int points){
		
		// Counts are clamped to the requirements, so the text and needle stop at the target while
		// the raw counters keep rising.
		int filteredPassed = Mathf.Min(vehiclesPassed,requiredVehicles);
		int filteredEmergencyPassed = Mathf.Min(emergencyVehiclesPassed,requiredEmergencyVehicles);
		
		score += points;
		
		
		//test for vehicle needed
		 if(filteredPassed == requiredVehicles){
		 	gamePlayUIManager.ShowVehicleTick();
		 }
		 
		 if(filteredEmergencyPassed == requiredEmergencyVehicles){
		 	gamePlayUIManager.ShowEmergencyTick();
		 }
		 
		//update SCORE
		scoreView.text = score +string.Empty;
		vehiclesPassedView.text = filteredPassed + vehicleString;
		emergencyPassedView.text =filteredEmergencyPassed + emergencyString;
		
		NeedleRotation(filteredPassed + filteredEmergencyPassed);
	}
	
	
	private void NeedleRotation(int vehicleCount){
		float newAngle = vehicleCount*totalNeedleRotationfactor;
					
		Quaternion delta = Quaternion.AngleAxis(newAngle,Vector3.back);
		
		// Rotation is taken from the rotation captured in DoneSettingReferences, not added to the
		// current one.
		scoreNeedle.rotation = startRotation * delta;
	}
	
	//needle rotation
	public void DoneSettingReferences(){
		// The needle's rotation at this moment becomes its zero position.
		startRotation = scoreNeedle.rotation;
		vehicleString = "/" + requiredVehicles;
		emergencyString = "/" + requiredEmergencyVehicles;
		vehiclesPassedView.text = "0" + vehicleString;
		emergencyPassedView.text = "0" + emergencyString;
		scoreView.text = 0 + string.Empty;

	}
	
	
	//********called from TrafficGeneratorScript*******
	//**only when vehicle is discarded **
	//timeWaited = time of waiting before discarded
	public void UpdateVehicleCount(int roadId,int timeWaited,bool emergencyVehicle){
	
		if(!processVehicleRequests){
			return ;
		}
	
		// Example: a 15-second wait gives 2 - 1 = 1 point, a 20-second wait gives ceil(0.67) = 1,
		// and any wait past 30 seconds clamps to 0.
		int points = Mathf.CeilToInt(Mathf.Max(0,carPoints - waitingTimeConstant*timeWaited));
	
		//update the passed vehicle
		if(emergencyVehicle){
			emergencyVehiclesPassed++;
		}else{
			vehiclesPassed++;
		}
		
		//to get  bonus
		departedCarCount[roadId]++;
		// Every 15th departure on one road adds 10 points and restarts that road's count.
		if(departedCarCount[roadId] >= bonusCarCount){
			Debug.Log("bonus" + score);
			points+=bonusPoints;
			departedCarCount[roadId] = 0;
			SoundManagerScript.soundManager.BonusSound();
		}
		
		UpdateStatViews(points);
		ManagerScript.manager.AdjustDifficulty(vehiclesPassed,emergencyVehiclesPassed);
	}
	
	//********called from VehicleController*******
	//add score if it is car or truck
	public void AddTrainScore(){
		
		if(!processVehicleRequests){
			return ;
		}
	
		UpdateStatViews(trainpoints);
		
	}
	
	public void ClearBonusCarCount(int laneId){
		// Lane IDs are mapped to their road through the traffic generator before the count is
		// reset.
		int roadId = TrafficGeneratorScript.trafficGenerator.GetRoadId(laneId);
		departedCarCount[roadId] = 0;
	}
	
	
	public void UpdateScore(){
		GameData gameData = ManagerScript.manager.gameData;
		// Adds the session score into the saved total; ManagerScript calls this when a crash is
		// first handled.
		int totalPoint = gameData.totalScore = gameData.totalScore + score;
		
		
		if(totalPoint < pointToResume){
			gamePlayUIManager.EnablePointsButton(false);
		}
	}
	
	public bool HavePointsToResume(){
		return ManagerScript.manager.gameData.totalScore >= pointToResume;
	}
	
	public int DeductPoints(){
		
		// Takes 200 from the session score first and from the rest of the total after that, e.g. a
		// saved total of 500 with a session score of 150 leaves a stored total of 300 and a score
		// of 0.
		int totalPoint = ManagerScript.manager.gameData.totalScore;
		totalPoint-=score;
		score -= pointToResume;

		if(score < 0){
			totalPoint += score;
			score = 0;
		}
		
		ManagerScript.manager.gameData.totalScore = totalPoint;
		
		// The stored total excludes the remaining session score, so the sum is returned as the
		// overall points.
		return totalPoint +score;
	}
		
}
