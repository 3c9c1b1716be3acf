/*
 * Spawns and schedules all vehicles and trains for a level, from a single instance that survives
 * scene loads. Each scene with a LevelInfo object supplies the paths and the cumulative lane and
 * path boundaries. A once-a-second DecrementWaitTime tick cools lanes down, raises emergency and
 * train flags on their own countdowns, and calls GenerateTraffic, which spawns normal cars and
 * acts on those flags. Emergency vehicles are announced at a signal and appear five seconds later.
 * Trains track each route as Clear, Reserved or NotClear.
 */
using UnityEngine;

public class TrafficGeneratorScript : MonoBehaviour {
	
	enum TrainRoute{Clear,NotClear,Reserved}

	public static TrafficGeneratorScript trafficGenerator;

	GameObject traffic;

	/// <summary>
	/// One more than the sum of the weights, so Random.Range(1, totalWeight) draws from 1 to the
	/// sum inclusive.
	/// </summary>
	private int totalWeight = 1;

	[SerializeField]
	 private float[] vehicleHeight ;

	[SerializeField]
	 private float[] emergencyHeight;

	[SerializeField]
	 private int[] vehicleWeights;

	public GameObject train ;
	public GameObject[] vehicleList;
	public GameObject[] emergencyVehicleList;

	public int[] waitTimeForLane;

	public int waitTime = 5;
	public int minCarCount = 2;
	public int maxCarCount = 3;
	
	[SerializeField]
	CarConfiguration EVC;
	[SerializeField]
	CarConfiguration NVC;

	public int[] currCarCount;

	VehiclePath[] paths;
	VehiclePath[] trainPaths;
	int[] pathInLane;
	/// <summary>
	/// Both arrays hold cumulative end indices. With laneInRoad {2,4}, road 0 owns lanes 0-1 and
	/// road 1 owns lanes 2-3, and pathInLane splits path indices among lanes the same way.
	/// </summary>
	int[] laneInRoad;
	TrainRoute[] trainRoute ;

	public Transform[] trainRefs;

	private int vehicleWaitTime = 1;
	[SerializeField]
	private int currVehicleWaitTime = 1;

	private int emergencyWaitTime = 40;
	[SerializeField]
	private int currEmergencyWaitTime = 60;
	private bool emergencyTime = false;
	private bool emergencyPending = false;

	private int trainWaitTime = 20;
	[SerializeField]private int currTrainWaitTime = 1;
	private bool trainTime = false;

	void Awake () {
		if (trafficGenerator == null) {
			trafficGenerator = this ;
			DontDestroyOnLoad(this.gameObject);
		} else if (trafficGenerator != this) {
			Destroy(this.gameObject);
		}
		
	}
	
	// Use this for initialization
	void Start () {

		NVC = new CarConfiguration ();
		EVC = new CarConfiguration ();
	}

	void OnEnable(){

		EventManager.OnPause += Pause;
	}
	
	void OnDisable(){

		EventManager.OnPause -= Pause;
	}

	void OnLevelWasLoaded(int levelNo) {

		// A scene without LevelInfo keeps the previous state and starts no new generation.
		GameObject levelInfo = GameObject.FindGameObjectWithTag("LevelInfo") ;
		if(levelInfo == null)
			return ;
		
		LevelInfo infoScript = levelInfo.GetComponent<LevelInfo>() ;

		paths = infoScript.getPaths () ;
		pathInLane = infoScript.getPathsInLane();
		laneInRoad = infoScript.getLanesInRoad() ;

		vehicleList = infoScript.getVehicleList();

		emergencyVehicleList = infoScript.getEmergencyVehicleList ();

		trainPaths = infoScript.getTrainPaths () ;

		currCarCount = new int[pathInLane.Length];
		waitTimeForLane = new int[pathInLane.Length];

		totalWeight =  1;

		// vehicleWeights and vehicleHeight need an entry for every vehicle in the level's list.
		for (int i = 0; i < vehicleList.Length; i++) {

			totalWeight += vehicleWeights[i] ;
		}

		if (trainPaths.Length > 0) {
			Debug.Log ("called Get train Ref objects");
			trainRefs = infoScript.getTrainRefObjects() ;
			trainRoute = new TrainRoute[trainPaths.Length];
			for (int i = 0; i < trainPaths.Length; i++) {
				trainRoute [i] = TrainRoute.Clear ;
			}
		}

		traffic = new GameObject("Traffic");
		traffic.tag = "Traffic" ;

		vehicleWaitTime = 1 ;
		currVehicleWaitTime = 1;

		emergencyWaitTime = 40;
		currEmergencyWaitTime = 60 ;

		trainWaitTime = 20 ;
		currTrainWaitTime = 1 ;

		DeployNormalVehicle ();
		InvokeRepeating ("DecrementWaitTime",1f,1f);

		GameObject pathObject = GameObject.FindGameObjectWithTag ("PathObject") ;
		Destroy (pathObject) ;


	}

	private void Pause(bool P){
		
		Debug.Log ("TrafficGenerator Pasue Called") ;

		if (P) {
			// CancelInvoke also drops a pending emergency spawn, so that state is saved here and
			// the spawn is rescheduled on resume with a full five second delay.
			emergencyPending = IsInvoking ("DeployEmergencyVehicle") ;
			CancelInvoke();
		}else {
			DeployNormalVehicle ();
			InvokeRepeating ("DecrementWaitTime",1f,1f);		
			if (emergencyPending)
				Invoke ("DeployEmergencyVehicle",5f);
		}
		
	}

	public void StopGeneratingTraffic(){

		CancelInvoke ();
	}

	public void ContinueGeneratingTraffic(){
		DeployNormalVehicle ();
		InvokeRepeating ("DecrementWaitTime",1f,1f);
	}

	public int GetRoadId (int laneId) {

		for (int i = 0; i < laneInRoad.Length; i++) {
			// With laneInRoad {2,4}, lane 3 fails 3 < 2 and passes 3 < 4, giving road 1. A lane
			// past the last boundary gives -1.
			if(laneId < laneInRoad [i]) {
				return i ;
			}
		}
		return -1;
	}

	public void DecrementCarCount (int laneId) {
		currCarCount[laneId]-- ;	
	}

	public void ClearTrainTrack(int i) {
		trainRoute [i] = TrainRoute.Clear ;
		
	}

	void DecrementWaitTime() {

		for (int i = 0; i < waitTimeForLane.Length; i++) {
			waitTimeForLane[i]-- ;

			if (waitTimeForLane[i] < 0) {
				waitTimeForLane[i] = 0 ;
			}

				
		}
		
		// With vehicleWaitTime at 1, GenerateTraffic runs on every tick after the countdowns, so a
		// flag raised here is acted on in the same tick.
		if (--currEmergencyWaitTime <= 0) {
			currEmergencyWaitTime = emergencyWaitTime ;
			EmergencyScheduler();
		}

		if (trainPaths.Length > 0) {

			if (--currTrainWaitTime <= 0) {
				currTrainWaitTime = trainWaitTime ;
				TrainScheduler();
			}

		}

		if (--currVehicleWaitTime <= 0) {
			currVehicleWaitTime = vehicleWaitTime ;
			GenerateTraffic ();
		}
	}

	void GenerateTraffic() {
		DeployNormalVehicle ();

		if (emergencyTime) {
			PrepareEmergencyVehicle ();
			// The lane got 15 extra seconds of cooldown in PrepareEmergencyVehicle, so no normal
			// car spawns on it before the emergency vehicle.
			Invoke ("DeployEmergencyVehicle",5f);
			emergencyTime = false ;	
		}

		if (trainTime) {
			DeployTrain () ;
			trainTime = false ;
		}
	}

	
	void EmergencyScheduler () {

		emergencyTime = true ;

	}
	
	void TrainScheduler () {

		int clearTrain = 0 ;
	
		for (int i = 0; i < trainRoute.Length; i++) {

			if (trainRoute [i] == TrainRoute.Clear) {
				clearTrain++ ;
			}
		}

		// With no clear route trainTime stays unset, and no train is spawned this cycle.
		if (clearTrain == 0) {
			return ;
		}

		if(clearTrain == 1) {
			for (int i = 0; i < trainRoute.Length; i++) {

				if (trainRoute [i] == TrainRoute.Clear) {
					 trainRoute [i] = TrainRoute.Reserved ;
					break;
				}
			}

		} else if(clearTrain == 2) {
		
			// Random.Range(1,3) gives 1 or 2. A 1 reserves one of routes 0 and 1 at random, and a
			// 2 reserves both.
			int selectedPathId = Random.Range(1,3) ;
			
			if(selectedPathId == 1) {
				selectedPathId = Random.Range(0,2) ;
				trainRoute [selectedPathId] = TrainRoute.Reserved ;
			}else
				trainRoute [0] = trainRoute [1] = TrainRoute.Reserved ;

		}

			trainTime = true ;
	}

	void DeployTrain() {
		Debug.Log ("Deploy train called");

		for (int i = 0; i < trainRoute.Length; i++) {

			// Each reserved route becomes NotClear and gets one train. The route stays blocked
			// until ClearTrainTrack is called with its index.
			if (trainRoute [i] == TrainRoute.Reserved) {
				trainRoute [i] = TrainRoute.NotClear ;

				GameObject temp =   Instantiate (train , trainPaths[i].getStartPosition() , Quaternion.Euler (trainPaths [i].getStartOrientation())) as GameObject ;
				temp.transform.SetParent (traffic.transform,true);

				TrainAI tempTrainScript = temp.GetComponent<TrainAI>()  ;

				tempTrainScript.CustomTriggerEnter (i) ;
				tempTrainScript.SetReference (trainRefs [i]) ;

			}



		}
	}

	void PrepareEmergencyVehicle() {
				SelectEmergencyRoad ();

				waitTimeForLane [EVC.laneID] += 15 ;

				TrafficSignalControllerScript.signalController.EmergencyIndication (EVC.roadID);

				

	}
	
	void DeployEmergencyVehicle() {

		int randomSelection = SelectedEmergencyVehicle ();

		EVC.position.y = emergencyHeight[randomSelection] ;

			GameObject temp =   Instantiate (emergencyVehicleList [randomSelection], EVC.position , Quaternion.Euler (EVC.rotation)) as GameObject ;

			temp.tag = "EmergencyVehicle" ;

			temp.GetComponent<CommonVehicleFunctionality> ().setConfigurations (EVC) ;
		
			temp.transform.SetParent (traffic.transform,true);

			currCarCount[EVC.laneID]++ ;


	}

	void SelectEmergencyRoad() {

		// Only roads whose signal is red are candidates, and road 0 is the fallback when none is.
		int[] activeRoadIds = TrafficSignalControllerScript.signalController.GetBusyRoadIds(laneInRoad.Length) ;

		if (activeRoadIds.Length == 0) {
			
			Debug.Log("Why all signls are green") ;

			EVC.roadID = 0;

		} else {

			EVC.roadID = activeRoadIds[Random.Range(0,activeRoadIds.Length)] ;

		}

		// Lanes of the chosen road start at the previous road's boundary, so with laneInRoad {2,4}
		// and road 1 the lane is 2 or 3. The path is picked the same way inside the lane.
		int l = (EVC.roadID == 0 ? 0 : laneInRoad[EVC.roadID - 1]) ;
			
		EVC.laneID = Random.Range (l,laneInRoad[EVC.roadID]) ;

		l = (EVC.laneID == 0 ? 0 : pathInLane[EVC.laneID - 1]) ;

		EVC.pathID = Random.Range (l,pathInLane[EVC.laneID]) ;

		EVC.path = paths[EVC.pathID].waypoints ;

		EVC.position =	paths[EVC.pathID].getStartPosition () ;

		EVC.rotation = paths[EVC.pathID].getStartOrientation ();

	}

	void DeployNormalVehicle() {
	
		int prevLine = 0 ;
	
		NVC.roadID = 0 ;
		NVC.laneID = 0 ;

		while (NVC.roadID < laneInRoad.Length) {

			// laneID is not reset per road, because the bound is cumulative and lane numbers
			// continue across roads.
			while (NVC.laneID < laneInRoad [NVC.roadID]) {

					// A lane spawns only while below maxCarCount and after its cooldown has run
					// out. Below minCarCount it always spawns; otherwise Random.Range(0,5) == 2
					// gives a one in five chance.
					if (currCarCount [NVC.laneID] < maxCarCount && waitTimeForLane[NVC.laneID] <= 0) {

						if (currCarCount [NVC.laneID] < minCarCount || Random.Range(0,5) == 2) {
	
										// prevLine holds the previous lane's path boundary, which
										// is this lane's first path index.
										NVC.pathID = Random.Range (prevLine, pathInLane [NVC.laneID]) ;

										NVC.path = paths [NVC.pathID].waypoints ;

										NVC.position = paths [NVC.pathID].getStartPosition () ;

										NVC.rotation = paths [NVC.pathID].getStartOrientation ();
									
									int randomSelection = SelectedNormalVehicle();
									
									NVC.position.y = vehicleHeight[randomSelection] ;

									GameObject temp = Instantiate (vehicleList [randomSelection], NVC.position, Quaternion.Euler (NVC.rotation)) as GameObject;
									temp.GetComponent<CommonVehicleFunctionality> ().setConfigurations (NVC) ;
									temp.transform.SetParent (traffic.transform, true);
									currCarCount [NVC.laneID]++ ;
									waitTimeForLane [NVC.laneID] = waitTime ;

						}

					}
					
						prevLine = pathInLane [NVC.laneID] ;
						NVC.laneID++ ;			
					
			}
				NVC.roadID++ ;
				
		}

	}
	
	int SelectedNormalVehicle(){

		int selectedVehicle = Random.Range(1,totalWeight) ;

		for (int i = 0; i < vehicleList.Length; i++) {

			// Example with weights {3,1}: a draw of 1 to 3 gives vehicle 0, and a draw of 4 drops
			// to 1 and then 0, giving vehicle 1, so picks follow the weights.
			if((selectedVehicle -= vehicleWeights[i]) <= 0 ){
				return i;
			}
		}

		return 0 ;
	}

	int SelectedEmergencyVehicle() {

		return Random.Range (0,emergencyVehicleList.Length);

	}

}
