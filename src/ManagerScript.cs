/*
 * A single persistent manager object survives scene loads, keeps player progress in a binary file
 * under Application.persistentDataPath, and coordinates the score, sound, traffic, signal, ad and
 * UI singletons during play. Every scene change goes through LoadLevel and LoadingLevelHelper,
 * which store the target, fade in and load an empty scene; OnLevelWasLoaded then loads the stored
 * level and, in a gameplay scene, reads its targets from LevelInfo. During play,
 * ScoreManagerScript reports passed vehicles to AdjustDifficulty, and vehicles report crashes
 * through CollisionOccured. The alreadyKnow flag makes the first crash or a level completion stop
 * play once and blocks the Escape key until ContinueGame clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class ManagerScript : MonoBehaviour {
	
	//one object will do all the works
	public static ManagerScript manager;
	
	
	/// <summary>
	/// Gameplay scenes are build indices 1 to noOfLevels; this value also sizes a new GameData and
	/// caps unlockedLevel.
	/// </summary>
	internal const int noOfLevels = 10;
	/// <summary>
	/// Build index of the intermediate empty scene; reaching it makes OnLevelWasLoaded load
	/// savedLevelNo.
	/// </summary>
	private const int emptySceneNo = 14;
	/// <summary>
	/// Appended to Application.persistentDataPath, so it starts with a slash.
	/// </summary>
	private string filePath = "/playerData.dat";
	internal const string defaultLang   = "English";
	private EventManager eventManager;
	
	private bool backButtonSupported;
	/// <summary>
	/// Written by LoadingLevelHelper before the empty scene loads and read once that scene arrives.
	/// </summary>
	private int savedLevelNo; 
	private int signalStartTime;
	/// <summary>
	/// True once a crash or completion has been handled; later crash reports only play the sound,
	/// and Escape is ignored in gameplay.
	/// </summary>
	private bool alreadyKnow;
	
	
	
	/// <summary>
	/// Index into percentageOfVehicles and percentageOfTime; reset to -1 on each level load and
	/// raised to 0 at once.
	/// </summary>
	public int difficultyLevel = -1;
	
	
	private GamePlayUIManagerScript gamePlayUIManager ;
	
	[SerializeField]
	private VolumnbtnScript volumnbtn;
	
	[SerializeField]
	internal GameData gameData;
	public Transform explosion;
	/// <summary>
	/// Absolute passed-vehicle count that moves play to the next stage, e.g. 30 percent of 25
	/// needed gives ceil(7.5) = 8.
	/// </summary>
	public int vehiclesToChangeDifficulty;
	
	public int[] percentageOfVehicles;
	public int[] percentageOfTime;
	
	
	/// <summary>
	/// Instance IDs already counted for the current crash, cleared on each level load and on
	/// continue.
	/// </summary>
	[SerializeField]
	private List<int> collidedVehicles;
	
	public int vehiclesNeeded;
	public int emergencyvehiclesNeeded;	
	
	/// <summary>
	/// The first instance becomes the static manager, persists and loads saved data; any later
	/// instance destroys itself, so only one copy handles events.
	/// </summary>
	void Awake () {
		if(manager == null){
			manager = this;
			DontDestroyOnLoad(gameObject);
			LoadData();
			return;
		}
		
		if(manager != this){
			Destroy(gameObject);
			return ;
		}
	}
	
	void Start(){
		// The back-button polling loop runs only on Android.
		if(Application.platform == RuntimePlatform.Android)
		   StartCoroutine(BackButtonFunctionality());

		eventManager = GetComponent<EventManager>();
		StartCoroutine(ScreenFaderScript.screenFader.FadeOut()); 
		collidedVehicles = new List<int>(20);
	}
	
	void OnApplicationPause(bool pause){
		//if user is playing and press home or enters to "multitask" the game info must be saved
		
		if(pause){
			Debug.Log("Application Paused and data is saved");
			SaveData();
			// PlayerPrefs are flushed separately because SaveData writes only the binary file.
			PlayerPrefs.Save();
		}

	}
	
	void OnApplicationQuit(){
		Debug.Log("Application quit called");
		SaveData();
		PlayerPrefs.Save();
	}
	
	
	
	/// <summary>
	/// Three outcomes: the empty scene forwards to the stored level; a scene without a LevelInfo
	/// object only fades out; a gameplay scene resets per-level state.
	/// </summary>
	void OnLevelWasLoaded(int levelNo){
		//in order to shield from showing intended loading screen the game is first loaded in an empty scene then loaded after certain time
		//level started
		if(levelNo == emptySceneNo){
			Application.LoadLevel(savedLevelNo);
			return ;
		}
		
		
		GameObject obj = GameObject.FindGameObjectWithTag("LevelInfo");
		
		//user is not in gameplay
		if(obj == null){
			StartCoroutine(ScreenFaderScript.screenFader.FadeOut()); 
			return ;
		}
		// Recorded so the name "LastLevelPlayed" in GetLevelNo resolves to this index.
		gameData.lastLevelPlayed = levelNo;
		gamePlayUIManager = GameObject.FindGameObjectWithTag("GamePlayUI").GetComponent<GamePlayUIManagerScript>();
		
		alreadyKnow = false;
		difficultyLevel = -1;
		
		
		LevelInfo levelInfo = obj.GetComponent<LevelInfo>();
		vehiclesNeeded = levelInfo.getTotalVehiclesNeeded();
		emergencyvehiclesNeeded = levelInfo.getTotalEmergencyVehiclesNeeded();
		signalStartTime = levelInfo.getSignalStartTime();
		percentageOfVehicles = levelInfo.getVehiclePercentage();
		percentageOfTime = levelInfo.getTimePercentage();
		
		// The += raises difficultyLevel from -1 to 0 inside the index, so the first threshold
		// always comes from element 0.
		vehiclesToChangeDifficulty = Mathf.CeilToInt(percentageOfVehicles[difficultyLevel+=1] * 0.01f*vehiclesNeeded);
		collidedVehicles.Clear();
		GoogleMobileAdsScript.ads.RequestAds();
		StartCoroutine(ScreenFaderScript.screenFader.FadeOut()); 
	}
	
	
	/// <summary>
	/// With no save file, progress starts fresh from the GameData constructor with noOfLevels
	/// entries.
	/// </summary>
	void LoadData(){
		
		if(File.Exists(Application.persistentDataPath + filePath)){
			BinaryFormatter bf = new BinaryFormatter();
			FileStream fs = File.Open(Application.persistentDataPath + filePath,FileMode.Open);
			
			gameData = (GameData) bf.Deserialize(fs);
			fs.Close();
		}else{
			//no of levels should be kept updated
			gameData = new GameData(0,0,1,1,noOfLevels); 
		}
	}
	
	public void SaveData(){
		Debug.Log("Save called");
		BinaryFormatter bf = new BinaryFormatter();
		FileStream fs;
		// An existing file is opened with Truncate so a shorter serialization leaves no old bytes
		// behind.
		if(File.Exists(Application.persistentDataPath +filePath )){
			fs = File.Open(Application.persistentDataPath +filePath ,FileMode.Truncate);
		}else{
			fs = File.Create(Application.persistentDataPath +filePath );
		}
		bf.Serialize(fs,gameData);
		fs.Close();
	}
	
	
	private bool IsValidScene(int levelNo){
		return levelNo >=0 && levelNo < Application.levelCount;
	}
	
	/// <summary>
	/// Polls once per frame for as long as this object lives.
	/// </summary>
	private IEnumerator BackButtonFunctionality(){
		while(true){
			if(Input.GetKeyDown(KeyCode.Escape) ){
				
				if(IsGamePlayScene(Application.loadedLevel)){
					if(!alreadyKnow){
						// The same key pauses or resumes depending on whether the pause button is
						// currently interactable.
						if(gamePlayUIManager.pauseBtn.interactable)
							gamePlayUIManager.PauseTheGame(true);
						else
							gamePlayUIManager.PauseTheGame(false);
					}
						
					
				} else {
					// Outside gameplay, Escape quits from HomeScene and returns to HomeScene from
					// the three other named scenes; any other scene ignores it.
					switch(Application.loadedLevelName){
						case "HomeScene" :
							Application.Quit();
							break;
						case "LevelListing" :
							LoadLevel("HomeScene");
							break;	
						case "CreditsScene" :
							LoadLevel("HomeScene");
							break;		
						case "HowToPlay" :
							LoadLevel("HomeScene");
							break;
						
					}
				}
			}
			
			yield return null;
		}
	}
	
	
	//in order to securely naviage different scene without actuall scene names
	private int GetLevelNo(string levelName){
		// Unknown names map to -1, which IsValidScene rejects, so LoadLevel only logs.
		switch(levelName){
			case "HomeScene" :
				return 0;
			case "LevelListing" :
				return 11;
			case "CreditsScene" :
				return 12;
			case "HowToPlay" :
				return 13;
			case "LastLevelPlayed" :
				return gameData.lastLevelPlayed;
			default :
				return -1;
		}
	}
	
	
	public string GetLevelName(int levelNo){
		// Only menu scenes have names; gameplay indices and anything else return null.
		switch(levelNo){
			case 0 :
				return "HomeScene";
			case 11 :
				return "LevelListing";
			case 12 :
				 return "CreditsScene"; 
			case 13 :
				return "HowToPlay";
			default:
				return null;
		}
	}
	
	private IEnumerator LoadingLevelHelper(int levelNo){
		// Input is disabled here and re-enabled by SceneIsVisible; pending invokes, the siren and
		// traffic coroutines are stopped before leaving the scene.
		CancelInvoke();
		EventSystemScript.eventSystem.gameObject.SetActive(false);
		SoundManagerScript.soundManager.StopEmergencySound();
		TrafficGeneratorScript.trafficGenerator.StopAllCoroutines();
		// Must be stored before the empty scene loads, because OnLevelWasLoaded reads it there.
		savedLevelNo = levelNo; 
		yield return StartCoroutine(ScreenFaderScript.screenFader.FadeIn());
		Application.LoadLevel(emptySceneNo);
	}
	
	


	
	private void RemoveCrashedCars(){
	
		GameObject obj = GameObject.FindGameObjectWithTag("Traffic");
	
		// GetComponentsInChildren includes the Traffic object itself; every transform tagged Dead
		// or Crashed is asked to destroy itself.
		Transform[] objTransArr = obj.GetComponentsInChildren<Transform>();
		
		foreach(Transform child in objTransArr){
			if(child.tag == "Dead" || child.tag =="Crashed"){
			
				Destroyable destroyComponent = child.GetComponent(typeof(Destroyable)) as Destroyable;
			
				if(destroyComponent != null){
					destroyComponent.DestroyUrself();		
				}else{
					Debug.Log("Destroyable Component not attached");
				}			
			}
		}
		
		Debug.Log("Remove Crashed vehicle complete");
	}
	
	
	public void UserWantsToLeave(){
		
	}
	
	
	//called from [continue] button
	public IEnumerator ContinueGame(){
		// Crash state is cleared before traffic restarts so new collisions are handled again.
		alreadyKnow = false;
		collidedVehicles.Clear();
		
		RemoveCrashedCars();
		
		
		SoundManagerScript.soundManager.TurnVehicleHorns(true);
		ScoreManagerScript.scoreManager.processVehicleRequests = true;
		
		//order of initialization matters
		TrafficGeneratorScript.trafficGenerator.ContinueGeneratingTraffic();
		
		GoogleMobileAdsScript.ads.RequestAds();
		
		// Signals stay off for two seconds so the resumed cars can start moving first.
		yield return new WaitForSeconds(2);
		//need 1-2 sec for cars to move
		
		
		TrafficSignalControllerScript.signalController.EnableAllSignals();
		
		
	}
		
	
	/// <summary>
	/// Returns false for an ID already listed, which lets a collider overload skip a crash both
	/// vehicles report.
	/// </summary>
	private bool AddToList(int instanceID){
		if(collidedVehicles.Contains(instanceID)){
			return false;
		}else{
			collidedVehicles.Add(instanceID);
			return true;
		}
	}
	
	
	//***************************
	//Called on Collision of Vehicles
	//***************************
	
	
	//for accident whose position is not known
	private void PostCollisionProcess(){
	
		Debug.Log("Crash sound played");
		SoundManagerScript.soundManager.CrashSound();
		// The sound plays on every report, but only the first report stops play, updates the score
		// and tells the UI.
		if(alreadyKnow){			
			return ;
		}
		
		//to prevent  it from going furthur
		alreadyKnow = true;
		StopOtherComponents();
		
	
		//stop vehicle horn when a crash has occured
		SoundManagerScript.soundManager.TurnVehicleHorns(false);	
		
		//update the score
		ScoreManagerScript.scoreManager.UpdateScore();
		
		//notify user about it
		StartCoroutine(gamePlayUIManager.CrashHasOccured());
		
	}
	
	/// <summary>
	/// Shared by crash and completion: ScoreManagerScript ignores further vehicle reports,
	/// generation stops and all signals turn red.
	/// </summary>
	private void StopOtherComponents(){
		//no further vehicle request will be processed!! 
		ScoreManagerScript.scoreManager.processVehicleRequests  = false;
		TrafficGeneratorScript.trafficGenerator.StopGeneratingTraffic();
		TrafficSignalControllerScript.signalController.TurnAllSignalsRed();
		
	}
	
	//The distance between road(approx 14) / speed(4 units/sec) = 3.5 seconds
	private IEnumerator TurnForeGroundMusicHelper(bool value,float delay){
		yield return new WaitForSeconds(delay);
		SoundManagerScript.soundManager.TurnForegroundMusic(value);
	}
	
	
	
	//***************************
	//Event Triggered!! 
	//***************************
	private void LevelCompleted(ref int vehiclesPassed,ref int emergencyVehiclesPassed){
		
		//no further vehivle route or act
		alreadyKnow = true;
		StopOtherComponents();
	
		SoundManagerScript.soundManager.LevelCompletionSound();
		//tell player that level is complete
		//congratulation
		gamePlayUIManager.SayCongratulations();
		
		Instantiate(Resources.Load("Fireworks",typeof(GameObject)));
		
		
		GoogleMobileAdsScript.ads.ShowAds();
		
		//Show some effect for completition
		//and store data
		
		int totalScore = ScoreManagerScript.scoreManager.score + gameData.totalScore;
		int overAllGain = totalScore -  gameData.totalScore;
		
		int levelNo = Application.loadedLevel;
		
		// levelData is zero-based while gameplay build indices start at 1.
		gameData.levelData[levelNo-1].SetValues(overAllGain,vehiclesPassed,emergencyVehiclesPassed);
		
		
		gameData.totalScore = totalScore;
		
		// Finishing level 3 unlocks level 4 unless a higher level is already unlocked; finishing
		// the last level pins unlockedLevel and shows an alert three seconds later.
		if(levelNo < noOfLevels){
			gameData.unlockedLevel = Mathf.Max(gameData.unlockedLevel,levelNo+1);
		}else{
			gameData.unlockedLevel = noOfLevels;
			StartCoroutine(ShowLevelCompletedAlert()); 
		}
			
	}
	
	private IEnumerator ShowLevelCompletedAlert(){
		yield return new WaitForSeconds(3);
		gamePlayUIManager.ShowAlert("gameCompleted");
	}
	
	//***************************
	//Event Triggered!! 
	//***************************
	
	
	//called from vehicleController
	
	//***********trigger check*************
	
	public void CollisionOccured(int instanceID,Vector3 ?pos1,Vector3 ?pos2){
		Debug.Log("Trigger Request");
		AddToList(instanceID);
		
		// The trigger overload adds the ID without checking for duplicates and spawns an explosion
		// at each position given.
		if(pos1 != null){
			Instantiate(explosion,pos1.Value,Quaternion.identity);
		}
		
		if(pos2 != null){
			Instantiate(explosion,pos2.Value,Quaternion.identity);
		}
		
		PostCollisionProcess();
	}
	
	
	//***********collider check*************
	public void CollisionOccured(int instanceID1,int instanceID2,Vector3 pos){

		bool status1= AddToList(instanceID1);
		bool status2 = AddToList(instanceID2);
		
		// If both vehicles were already counted, the crash was handled before, so no second
		// explosion appears.
		if(!status1 && !status2){
			return ;
		}
			
			
		Debug.Log("Collider Request");
		Instantiate(explosion,pos,Quaternion.identity);
		PostCollisionProcess();
	
		
		
	}
	
	
	public void PauseTheGame(bool P){
		eventManager.PauseTheGame(P);
	}
	
	
	
	public void AdjustDifficulty(int vehiclesPassed,int emergencyVehiclesPassed){
		
		//first level completoin
		if(vehiclesPassed >= vehiclesNeeded && emergencyVehiclesPassed >= emergencyvehiclesNeeded){
			LevelCompleted(ref vehiclesPassed,ref emergencyVehiclesPassed);
		}else if(vehiclesPassed > vehiclesToChangeDifficulty && difficultyLevel < percentageOfVehicles.Length-1){
			difficultyLevel++;
			//calculate new signal.. time
			int newSignalTime = Mathf.CeilToInt(percentageOfTime[difficultyLevel]*0.01f*signalStartTime);
			TrafficSignalControllerScript.signalController.ChangeSignalWaitTime(newSignalTime);
			
			vehiclesToChangeDifficulty = Mathf.CeilToInt(percentageOfVehicles[difficultyLevel] * 0.01f*vehiclesNeeded);	
		}
	}
	
	
	public void SceneIsVisible(){
		// Restores input that LoadingLevelHelper disabled.
		EventSystemScript.eventSystem.gameObject.SetActive(true);
		
	}
	
	public bool IsGamePlayScene(int levelNo){
		return levelNo >=1 && levelNo <= noOfLevels ;
	}

	//******CALLED FROM UI (LEVEL PLAYED)***********
	//wrapper method to be safe
	public void LoadLevel(int levelNo){
		// Accepts any built scene index, from 0 up to Application.levelCount minus 1.
		if(IsValidScene(levelNo)){
			StartCoroutine(LoadingLevelHelper(levelNo));
		}else{
			Debug.Log("Invalid Level number");
		}
	}
	
	
	
	//****CALLED FROM UI (HOME SCREEN:HELP,START,LANGUAGE,CREDITS,LEVEL LISTING)
	public void LoadLevel(string levelName){
		int levelNo = GetLevelNo(levelName);
		LoadLevel(levelNo);
	}
	
}
