/*
 * Coordinates every traffic signal of a level, from a single instance that survives scene loads.
 * Loading a scene with LevelInfo resets the request queue and starts each signal's timer. After
 * ten seconds it processes queued countdown requests every two seconds, letting at most
 * maxSignalCount signals count down at once. Signals join the queue through RegisterRequest, and a
 * null registration frees a slot. The pause event, TurnAllSignalsRed and EnableAllSignals stop or
 * restart that processing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrafficSignalControllerScript : MonoBehaviour {
 

	public static TrafficSignalControllerScript signalController;

	[SerializeField]
	private int maxSignalCount = 4 ;


	[SerializeField]
	 private GameObject emergencyIndicator ;

	 public int signalStartTime;

	TrafficSignalScript[] trafficSignals ;

	public Queue<TrafficSignalScript> requests = new Queue<TrafficSignalScript> () ;

	public int countingSignalCount = 0 ;

	private int minWaitTimeforSignal = 15 ;

	void Awake () {
		if (signalController == null) {
			signalController = this ;
			DontDestroyOnLoad(this.gameObject);
		} else if (signalController != this) {
			Destroy(this.gameObject);
		}
		
	}

	void OnEnable(){

		EventManager.OnPause += Pause;
	}
	
	void OnDisable(){

		EventManager.OnPause -= Pause;
	}
	
	void OnLevelWasLoaded(int levelNo) {
		requests.Clear();
		countingSignalCount = 0;
		
		GameObject levelInfo = GameObject.FindGameObjectWithTag("LevelInfo") ;
		if(levelInfo == null)
		{
			// Without level data, any processing left from the previous scene is stopped.
			CancelInvoke();
			return ;
		}
		
		LevelInfo infoScript = levelInfo.GetComponent<LevelInfo>() ;
		
		trafficSignals = infoScript.getTrafficSignals () ;

		signalStartTime = infoScript.getSignalStartTime ();

		foreach (TrafficSignalScript temp in trafficSignals) {

			temp.StartCheckingTime (signalStartTime) ;

		}

		InvokeRepeating ("ProcessTrafficSignalRequests",10f,2f) ;

		

	}

	private void Pause(bool P){
		
		Debug.Log ("TrafficSignalController Pasue Called") ;
		
		if (P) {
			CancelInvoke();
		}else {
			InvokeRepeating ("ProcessTrafficSignalRequests",0f,2f) ;
			
		}
		
	}
	
	public void TurnAllSignalsRed() {
		CancelInvoke(); 
		requests.Clear();
		countingSignalCount = 0;

		foreach (TrafficSignalScript temp in trafficSignals) {
			
			temp.StopWorking();

			}
	}
	
	public void EnableAllSignals() {
		
		foreach (TrafficSignalScript temp in trafficSignals) {
			
			temp.Reset();

		}

		InvokeRepeating ("ProcessTrafficSignalRequests",0f,2f) ;
		
	}

	public void EmergencyIndication(int roadId) {

		Transform tempTransform  = trafficSignals[roadId].GetStopperTransform () ;

		Vector3 ahead = 	tempTransform.forward * 10.0f;
		Vector3 right = tempTransform.right * 0.5f;
		// Converting the world offsets to local space and passing them to TransformPoint places
		// the two points ahead of the stopper, one unit apart at unit scale. Both are then lifted
		// to height 2.
		Vector3 p1 =  tempTransform.TransformPoint(tempTransform.InverseTransformDirection(ahead + right));
		Vector3 p2 = 	 tempTransform.TransformPoint(tempTransform.InverseTransformDirection(ahead - right));
		p1.y = 2.0f;
		p2.y = 2.0f;

		GameObject temp =  Instantiate (emergencyIndicator, new Vector3(0,0,0) , Quaternion.identity) as GameObject ;


		temp.GetComponent<VolumetricLines.VolumetricLineBehavior>().StartWorking(p1,p2);
		
	}

	/// <summary>
	/// Collects the roads whose signal is red; roadCount must not exceed the signal count.
	/// </summary>
	public int[] GetBusyRoadIds(int roadCount) {

		List<int> busyRoadIds = new List<int>();

		for (int i = 0; i < roadCount; i++) {
			if(trafficSignals[i].GetState() == false) {
				busyRoadIds.Add(i);
			}
		}

		return busyRoadIds.ToArray();

	}
	
	public void ChangeSignalWaitTime(int time) {

		// Example: a requested 10 becomes 15.
		if (time < minWaitTimeforSignal) {
			time = minWaitTimeforSignal;
		}

		foreach (TrafficSignalScript temp in  trafficSignals) {
			temp.SetWaitingTime(time);
		}
	}


	public void RegisterRequest(TrafficSignalScript signal) {
		// A null argument frees one counting slot instead of joining the queue.
		if(signal == null) {
			countingSignalCount-- ;
		} else 
		requests.Enqueue (signal) ;
	}

	void ProcessTrafficSignalRequests() {

		while (requests.Count > 0 && countingSignalCount < maxSignalCount) {
			TrafficSignalScript temp = requests.Dequeue() ;

			// Entries that no longer request counting are dropped. The first entry that still does
			// starts its countdown and ends the pass, so at most one signal starts per call.
			if(temp.requestedToCount == true ) {
				if(temp == null)
					Debug.Log("QUeue problem") ;

				temp.StartCountDown() ;
				countingSignalCount++ ;
				break ;
			}
		}
	}

}
