/*
 * Audio for every scene is played by one persistent object that adds six AudioSources to itself in
 * Start: foreground one-shots, looping background music, a looping siren, vehicle horns and two
 * train channels. Music fades come from the DampStartMusic and DampStopMusic coroutines, which
 * change volume once per frame, and a gameplay scene load cross-fades to a random different track.
 * Turning foreground audio off disables those sources, and ForeGroundMusicHelper and the fade
 * coroutines then do nothing for them. EventManager.OnPause pauses the siren and train sources and
 * later resumes only those that had been playing.
 */
using UnityEngine;
using System.Collections;

public class SoundManagerScript : MonoBehaviour {

	public static SoundManagerScript soundManager;

	private AudioSource foregroundSrc,backgroundSrc,emergencySrc,vehicleHornSrc;
	private AudioSource[] trainSrc;
	
	/// <summary>
	/// Holds each train channel's running fade so a new start or stop can cancel it.
	/// </summary>
	private Coroutine[] trainSoundRoutine;
	[SerializeField]
	private  AudioClip buttonTapClip,bonusClip,metalHitClip,mainMenuGrillClip,pauseMenuClip,carEngineClip,vehicleCrashClip,levelCompletionClip,ambulanceHornClip,fireTruckHornClip,trainClip;
	[SerializeField]
	private AudioClip[]  vehicleHornClips, gamePlayMusic;
	
	private float backgroundMusicVolumn = 0.1f;
	private float trainMusicVolumn = 0.35f;
	
	
	/// <summary>
	/// Horn cooldown flag, set after a horn and cleared by Wait.
	/// </summary>
	private bool Waiting;
	/// <summary>
	/// Order is siren, train 0, train 1.
	/// </summary>
	private bool[] playingBeforePause = new bool[3];
	
	public float volumn;
	
	private bool hornsEnabled = true;
	/// <summary>
	/// Index into gamePlayMusic; element 0 is the track forced by CrossFadeToTitleMusic and the one
	/// Start plays first.
	/// </summary>
	private int currentTrack;
	/// <summary>
	/// The first instance persists as the static soundManager; any later copy destroys itself.
	/// </summary>
	void Awake(){
		if(soundManager == null){
			soundManager = this;
			DontDestroyOnLoad(gameObject);
			return ;
		}
		
		if(soundManager != this){
			Destroy(gameObject);
			return ;
		}
	}
	
	void Start () {
		
		foregroundSrc = gameObject.AddComponent<AudioSource>();
		backgroundSrc = gameObject.AddComponent<AudioSource>();
		emergencySrc = gameObject.AddComponent<AudioSource>();
		vehicleHornSrc = gameObject.AddComponent<AudioSource>();
		trainSrc = new AudioSource[2];
		trainSoundRoutine = new Coroutine[2];
		trainSrc[0] = gameObject.AddComponent<AudioSource>();
		trainSrc[1] = gameObject.AddComponent<AudioSource>();
		
		foregroundSrc.playOnAwake = false;
		foregroundSrc.loop = false;
		
		backgroundSrc.loop = emergencySrc.loop = true;
		StartCoroutine(DampStartMusic(backgroundSrc,gamePlayMusic[currentTrack],backgroundMusicVolumn,2));
		emergencySrc.volume = 0.05f;
	}
	

	void OnLevelWasLoaded(int levelNo){
		hornsEnabled = true;
		
		if(Camera.main != null){
			// The object moves to the main camera so that audio plays from the camera's position.
			transform.position = Camera.main.transform.position;
		}
		
		
		if(ManagerScript.manager.IsGamePlayScene(levelNo)){
			CrossFade(2);
			StartCoroutine(CarEngineTransition());
		}else if(ManagerScript.manager.GetLevelName(levelNo) == "HomeScene" && foregroundSrc != null){
			ForeGroundMusicHelper(foregroundSrc,mainMenuGrillClip,0.4f);
		}
		
	}
	
	//A save to pause the device
	private void Pause(bool P){
		
		if(P){
			// Captured before pausing, because isPlaying is false for every source once paused.
			playingBeforePause = new bool[]{emergencySrc.isPlaying,trainSrc[0].isPlaying,trainSrc[1].isPlaying};
			emergencySrc.Pause();
			trainSrc[0].Pause();
			trainSrc[1].Pause();
		}else{
			if(playingBeforePause[0]) emergencySrc.Play();
			if(playingBeforePause[1]) trainSrc[0].Play();
			if(playingBeforePause[2]) trainSrc[1].Play();
			
			
		}
		
	}
	
	
	//MUST BE CALLED BEFORE START METHOD
	void OnEnable() {
        // Unsubscribing in OnDisable keeps the event list in step with the enabled state.
        EventManager.OnPause += Pause;
    }

    void OnDisable() {
    	EventManager.OnPause -= Pause;
    }
    
    
    
	private IEnumerator CarEngineTransition(){
		ForeGroundMusicHelper(foregroundSrc,carEngineClip);
		// The engine one-shot fades out over two seconds; the volume is then reset to 1 for later
		// one-shots.
		yield return StartCoroutine(DampStopMusic(foregroundSrc,1,2));
		foregroundSrc.volume = 1;
	}
	
	private void CrossFade(float duration){
		int val = 0;
		// Draws until it gets an index different from the current track.
		while(true){
			val = Random.Range(0,gamePlayMusic.Length);
			if(val != currentTrack){
				currentTrack = val;
				break;
			}
		}
		
		StartCoroutine(CrossFadeHelper(duration));
	}
	
	private IEnumerator CrossFadeHelper(float duration){
		// Half the duration fades the old track out and half fades the new one in.
		yield return StartCoroutine(DampStopMusic(backgroundSrc,backgroundMusicVolumn,duration*0.5f));
		yield return StartCoroutine(DampStartMusic(backgroundSrc,gamePlayMusic[currentTrack],backgroundMusicVolumn,duration*0.5f));
	}
	
	//keeps track of whether the particular audio is allwed to play or
    private void ForeGroundMusicHelper(AudioSource audioSrc,AudioClip audioClip,float volumn = 1){
    	if(!audioSrc.enabled) {
    		return ;
    	}
    	audioSrc.PlayOneShot(audioClip,volumn);
    }

	/// <summary>
	/// Volume falls from fromVolumn to 0, e.g. a two-second duration at 60 frames per second takes
	/// about 120 frames, then the source stops.
	/// </summary>
	private IEnumerator DampStopMusic(AudioSource audioSrc,float fromVolumn,float duration){
		if(!audioSrc.enabled){
			yield break ;
		}
		
		float t = 1;
		while(t > 0){
			t = Mathf.Clamp01(t - (Time.deltaTime/duration));
			audioSrc.volume = t*fromVolumn;
			yield return null;
		}
		audioSrc.Stop();
	}
	
	//on start volume is 0 
	private IEnumerator DampStartMusic(AudioSource audioSrc,AudioClip clip,float toVolumn,float duration){
		if(!audioSrc.enabled){
			yield break;
		}
		float t = 0;
		audioSrc.clip = clip;
		audioSrc.Play();
		while(t < 1){
			t = Mathf.Clamp01(t+(Time.deltaTime/duration));
			audioSrc.volume = t*toVolumn;
			yield return null;
		}
	}
	
	public void TurnForegroundMusic(bool value){
		// Foreground, siren, train and horn sources switch together; only turning them off stops
		// the foreground source.
		if (value == foregroundSrc.enabled){
			return ;
		}
		
		if(!value){
			foregroundSrc.Stop();
		}
		foregroundSrc.enabled = value;
		emergencySrc.enabled = value;
		trainSrc[0].enabled = value;
		trainSrc[1].enabled = value;
		vehicleHornSrc.enabled = value;
	}
	
	public void TurnBackgroundMusic(bool value){
		if(value == backgroundSrc.enabled){
			return ;
		}
		
		backgroundSrc.enabled = value;
		if(value){
			// Turning background music back on always restarts at track 0 with a one-second fade.
			StartCoroutine(DampStartMusic(backgroundSrc,gamePlayMusic[0],backgroundMusicVolumn,1));
		}else{
			backgroundSrc.Stop();
		}
		
	}
	
	public void TurnVehicleHorns(bool value){
		hornsEnabled = value;
	}
	
	public void VehiclesGivingHorn(){
		if(!hornsEnabled){
			return ;
		}
		
		//its like a waiting period for horn production
		if(Waiting){
			return ;
		}
		
		// Random.Range with ints excludes the upper bound, so one call in four is skipped.
		if(Random.Range(0,4) == 3) return ;
		
		ForeGroundMusicHelper(vehicleHornSrc,vehicleHornClips[Random.Range(0,vehicleHornClips.Length)],0.1f);
		
		Waiting = true;

		//only one vehicle is cleared at particular time 
		//and its waiait have been adjust in cirlce time 
		//so wait is normal and not based on ..
		StartCoroutine(Wait(Random.Range(0,3)));
	}
	
	private IEnumerator Wait(float time){
		yield return new WaitForSeconds(time);
		Waiting = false;
	}
	
	public void CrossFadeToTitleMusic(float duration){
		//force the title music to start
		currentTrack = 0;
		
		// StopAllCoroutines also cancels a pending Wait, so Waiting is cleared by hand or horns
		// would stay blocked.
		StopAllCoroutines();
		Waiting = false;
		StartCoroutine(CrossFadeHelper(duration));
		
	}
	
	
	public void StartPlayingMusic(float duration){
		StopAllCoroutines();
		Waiting = false;
		StartCoroutine(DampStartMusic(backgroundSrc,gamePlayMusic[currentTrack],backgroundMusicVolumn,duration));
		
	}
	
	public void StopPlayingMusic(float duration){
		StopAllCoroutines();
		Waiting = false;
		StartCoroutine(DampStopMusic(backgroundSrc,backgroundMusicVolumn,duration));
	}
	
	
	public void DampStartTrainSound(int audioSrcNo){
		if(trainSoundRoutine[audioSrcNo] != null){
			StopCoroutine(trainSoundRoutine[audioSrcNo]);
		}
		
		trainSoundRoutine[audioSrcNo] = StartCoroutine(DampStartMusic(trainSrc[audioSrcNo],trainClip,trainMusicVolumn,0));
		
		
	}
	
	public void DampStopTrainSound(int audioSrcNo){
		if(trainSoundRoutine[audioSrcNo] != null){
			StopCoroutine(trainSoundRoutine[audioSrcNo]);
		}
		// The fade starts from the current volume, so stopping partway through a start continues
		// smoothly.
		trainSoundRoutine[audioSrcNo] = StartCoroutine(DampStopMusic(trainSrc[audioSrcNo],trainSrc[audioSrcNo].volume,2));
	}
	
		
	public void StopTrainSound(int audioSrcNo){
		if(trainSoundRoutine[audioSrcNo] != null){
			StopCoroutine(trainSoundRoutine[audioSrcNo]);
		}
		trainSrc[audioSrcNo].Stop();
	}
	
	public void StartAmbulanceSound(){
		// Ambulance and fire truck share emergencySrc, so starting one replaces the other's clip.
		StartCoroutine(DampStartMusic(emergencySrc,ambulanceHornClip,0.2f,1));
	}
	
	public void StopAmbulanceSound(){
		StartCoroutine(DampStopMusic(emergencySrc,0.2f,2.5f));
	}
	
	
	public void StartFireTruckSound(){
		StartCoroutine(DampStartMusic(emergencySrc,fireTruckHornClip,0.2f,1));
	}
	
	public void StopFireTruckSound(){
		StartCoroutine(DampStopMusic(emergencySrc,0.2f,2.5f));
	}
	
	
	//In level finish all vehicles are stopped so it is quite legal and necessaryt :)
	
	public void StopEmergencySound(){
		// Stops at once with no fade; LoadingLevelHelper calls this before leaving a scene.
		emergencySrc.volume = 0;
		emergencySrc.Stop();
	}
	
	
	public void LevelCompletionSound(){
		ForeGroundMusicHelper(foregroundSrc,levelCompletionClip,0.25f);
	}
	
	public void GrillSound(){
		ForeGroundMusicHelper(foregroundSrc,mainMenuGrillClip,0.4f);
	}
	
	public void BonusSound(){
		ForeGroundMusicHelper(foregroundSrc,bonusClip);
	}
	
	public void CrashSound(){
		ForeGroundMusicHelper(foregroundSrc,vehicleCrashClip);
	}
	
	public void PauseMenuSound(){
		ForeGroundMusicHelper(foregroundSrc,pauseMenuClip,0.25f);
	}
	
	public void ButtonTapSound(){
		ForeGroundMusicHelper(foregroundSrc,buttonTapClip);
	}
	
	public void MetalHitSound(){
		ForeGroundMusicHelper(foregroundSrc,metalHitClip);
	}
}
