/*
 * Runs one tappable signal. Red puts the trigger stoppers back in their start positions, and green
 * moves them to newStopperPos height. A tap that turns it red starts a once-a-second wait; when
 * the wait ends, the signal registers with the controller. StartCountDown then shows the remaining
 * seconds and turns the signal green at zero. Pause cancels the repeating timers, remembers which
 * ones were running and restarts those on resume.
 */
using UnityEngine;

public class TrafficSignalScript : MonoBehaviour 
{
	//information for trafficmanager about the traffic lines
	public int laneId;
	bool state = false; // true: green; false: red
	public int waitingTime;
	/// <summary>
	/// Seconds for StartCountDown, copied into timeRemaining.
	/// </summary>
	int countDownValue = 10;
	public int timeRemaining;


	public Transform[] stoppers;
	public Vector3 newStopperPos ;
	
	Vector3[] originalStopperPos;

	/// <summary>
	/// These record which timers were running at pause, so resume restarts only those.
	/// </summary>
	bool checkingTime;
	bool counting;

	bool acceptInput = true;

	/// <summary>
	/// Set when the wait expires and a request is registered; cleared when a countdown starts or
	/// the signal goes green.
	/// </summary>
	internal bool requestedToCount = false;

	[SerializeField]
	private Renderer redRendr;

	[SerializeField]
	private TextMesh time;

	[SerializeField]
	private Renderer greenRendr;


	private int colorID ;

	// Use this for initialization
	void Start () 
	{
		colorID = Shader.PropertyToID ("_Color");

		foreach(Transform stopper in stoppers)
		{
			stopper.collider.isTrigger = true;
		}
		
		// This is the same color pair GoRed uses, so the signal starts showing red, matching state
		// false.
		redRendr.material.SetColor (colorID, Color.white);
		greenRendr.material.SetColor (colorID, Color.blue);
		
		time.text = string.Empty;
		
		// GoRed puts the stoppers back at these start positions.
		originalStopperPos = new Vector3[stoppers.Length];
		for(int i=0; i<stoppers.Length; i++)
		{
			originalStopperPos[i] = stoppers[i].position;
		}

	}

	void OnEnable()
	{
		EventManager.OnPause += new EventManager.OnGamePaused(Pause);
	}

	void OnDisable()
	{
		EventManager.OnPause -= new EventManager.OnGamePaused(Pause);
		CancelInvoke ();
	}


	void OnMouseUp()
	{
		if(!acceptInput)
		{
			return ;
		}

		if(state) // currently green , change to red
			GoRed(true);
		else
			GoGreen();
		
		time.text = string.Empty;
	}

	public void Pause(bool P)
	{
		Debug.Log ("Traffic signal Pause called");
		if(P)
		{
			acceptInput = false;

			if(IsInvoking("CheckTime"))
			{
				checkingTime = true;
				CancelInvoke("CheckTime");
			}
			else
			{
				checkingTime = false;
			}
			
			if(IsInvoking("CountDown"))
			{
				counting = true;
				CancelInvoke("CountDown");
			}
			else
			{
				counting = false;
			}
		}
		else
		{
			acceptInput = true;
			if(checkingTime)
			{
				// Timers restart with a one-second delay; timeRemaining is kept.
				InvokeRepeating("CheckTime", 1, 1);
			}
			
			if(counting)
			{
				InvokeRepeating("CountDown", 1, 1);
			}
		}
	}

	void CheckTime()
	{
		// Pre-decrement: waitingTime 5 ticks to 4, 3, 2, 1, 0 and requests on the fifth tick;
		// because of <= 0, a value already at zero also triggers.
		if((--timeRemaining) <= 0)
		{
			requestedToCount = true;
			TrafficSignalControllerScript.signalController.RegisterRequest(this);
			CancelInvoke("CheckTime");
		}
		
	}

	void CountDown()
	{
		// Starting from 10, this shows 9 down to 1 and goes green on the tenth tick.
		if((--timeRemaining) == 0 )
		{
			time.text = string.Empty;
			GoGreen();
			return;
		}
		
		time.text = timeRemaining + string.Empty;
	}

	void GoGreen()
	{
		state = true;
		requestedToCount = false;
		
		redRendr.material.color = Color.blue;
		greenRendr.material.color = Color.white;
		
		CancelInvoke("CheckTime");
		// The controller is told, with null, only when a running countdown is cut short, such as
		// by a tap.
		if(IsInvoking("CountDown"))
		{
			CancelInvoke("CountDown");
			TrafficSignalControllerScript.signalController.RegisterRequest(null);
		}
		
		foreach(Transform stopper in stoppers)
		{
			// Only y comes from newStopperPos; each stopper keeps its own x and z.
			newStopperPos.x = stopper.position.x;
			newStopperPos.z = stopper.position.z;
			stopper.position = newStopperPos;
		}
		
	}

	public void GoRed(bool playertapped)
	{
		state = false;
		
		redRendr.material.color = Color.white;
		greenRendr.material.color = Color.blue;
		
		// Only a tap starts the wait timer; StopWorking passes false.
		if(playertapped)
		{
			timeRemaining = waitingTime;
			InvokeRepeating("CheckTime",1,1);
		}
		
		for(int i=0; i< stoppers.Length; i++)
		{
			stoppers[i].position = originalStopperPos[i];
		}
		
		// A negative laneId skips clearing the bonus count.
		if(laneId > -1)
			ScoreManagerScript.scoreManager.ClearBonusCarCount(laneId);


	}


	public void StopWorking()
	{
		GoRed(false);
		// Runs after GoRed to cancel every timer, and input is then refused.
		CancelInvoke();
		acceptInput = false;
	}

	/// <summary>
	/// Restarts the wait from the full waitingTime and accepts taps again.
	/// </summary>
	public void Reset()
	{
		time.text = string.Empty;
		timeRemaining = waitingTime;
		InvokeRepeating("CheckTime",1,1);
		
		acceptInput = true;
	}

	public void StartCheckingTime(int time)
	{
	
		timeRemaining = waitingTime = time;
		// Zero delay makes the first tick immediate: time 3 registers at about 2 seconds.
		InvokeRepeating("CheckTime",0,1);

	}

	public void StartCountDown()
	{
		requestedToCount = false;
		timeRemaining = countDownValue;

		InvokeRepeating("CountDown",1,1);
	}

	public Transform GetStopperTransform()
	{
		// Needs at least one stopper.
		return stoppers[0];
	}

	public void SetWaitingTime(int t)
	{
		waitingTime = t;
		
		// Clamps the wait in progress: 8 seconds remaining with t 5 becomes 5.
		if(timeRemaining > waitingTime)
			timeRemaining = waitingTime;

	}

	public bool GetState()
	{
		return state;
	}
}
