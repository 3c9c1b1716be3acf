/*
 * Persistent singleton that does start-up work: it keeps the screen awake, writes first-launch
 * PlayerPrefs, finds which supported language the system uses, switches the environment materials
 * to daytime textures when the local hour is in the day range, and checks network reachability in
 * a coroutine that runs again on every resume. Other scripts read langIndex, systemLang, dayTime
 * and internetAvailable through the static launchScript field. Any later instance destroys its own
 * GameObject, so only the first one survives scene loads.
 */
using UnityEngine;
using System.Collections;
using System;

public class LaunchTimeScript : MonoBehaviour
{
    /// <summary>
    /// While this is false, a device that is only on a carrier data network is reported as offline.
    /// </summary>
    private const bool allowCarrierDataNetwork = false;
    public static LaunchTimeScript launchScript;
    #region Localization
    /// <summary>
    /// Null while a check is running, then true or false once the check resolves.
    /// </summary>
    internal bool? internetAvailable=null;
    
    /// <summary>
    /// Index into supportedLanguages, or -1 when the system language is English or is not listed;
    /// the localization scripts treat -1 as a signal to keep the authored content.
    /// </summary>
    internal int langIndex=-1;
    
    internal bool dayTime;
    internal string systemLang;
    [SerializeField]
    internal string[] supportedLanguages;
    #endregion

    private Material[] materials;

    void Awake()
    {
        if (launchScript == null)
        {
            launchScript = this;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
            }

            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            DontDestroyOnLoad(this.gameObject);

            StartCoroutine(CheckInternetAvailability());

            CheckForFirstTimeLaunch();
            CheckForLocalisation();
            LoadAppropriateTextures();
            
        }
        else if (launchScript != this)
        {
            Destroy(gameObject);
        }
    }

    void OnApplicationPause(bool pause)
    {
        // On resume the old result is cleared to null before a new check starts, so it reads as
        // pending until that check finishes.
        if (pause == false)
        {
            internetAvailable = null;
            StartCoroutine(CheckInternetAvailability());
        }
    }

    void CheckForFirstTimeLaunch()
    {
        // Runs only when the key is absent, so the defaults are written once and later launches
        // keep the stored values.
        if (!PlayerPrefs.HasKey("gameLaunchedFirstTime"))
        {
            PlayerPrefs.SetInt("gameLaunchedFirstTime", 1);
            PlayerPrefs.SetInt("paidToRemoveAds", 0);
            PlayerPrefs.SetInt("LauchCount",0);
            Debug.Log("Create new Player Prefs");

        }
    }
    
    #region Localization Methods

    void CheckForLocalisation()
    {
        // The enum name is compared as text; for example, SystemLanguage.French becomes "French".
        // English is skipped, so langIndex stays -1 even if English appears in supportedLanguages.
        systemLang = Application.systemLanguage.ToString();
        if (systemLang != "English")
        {
            for (int i = 0; i < supportedLanguages.Length;i++)
            {
                if (systemLang==supportedLanguages[i])
                {
                    langIndex = i;
                    break;
                }
            }
        }
    }

    #endregion
    
    #region Environment Method

    void LoadAppropriateTextures()
    {
		string shaderAndmaterialpath, texturesDatapath=null;
		int morningTime=6,eveningTime=18;
		shaderAndmaterialpath = "EnvironmentMaterials/";

        int currentTime = System.DateTime.Now.Hour;
		Shader sd;

		// Hours 6 through 18 inclusive count as day: hour 18 (up to 18:59) loads the day textures,
		// while hour 19 returns early, leaving the default materials and dayTime false.
		if( currentTime>= morningTime && currentTime <= eveningTime)
		{
			texturesDatapath = "EnvironmentTextures/DayTime/";
			sd = Shader.Find("Mobile/Diffuse");
			dayTime = true;
		}
		else
			return;

        
		
        Debug.Log("New Textures loaded");
        
        // Every material under EnvironmentMaterials gets the mobile diffuse shader and a daytime
        // texture with the same name. The previous texture is unloaded first, and unused assets
        // are released at the end.
        UnityEngine.Object[] tmp = Resources.LoadAll(shaderAndmaterialpath,typeof(Material));
        
        materials = new Material[tmp.Length];
       
        for (int i = 0; i < tmp.Length; i++)
        {
            materials[i] = tmp[i] as Material;

        }
        
		foreach(Material m in materials)
		{
			m.shader = sd;
			
            Resources.UnloadAsset(m.mainTexture);
			
			m.mainTexture = Resources.Load( texturesDatapath+ m.name , typeof(Texture)) as Texture;
			
		}

        Resources.UnloadUnusedAssets();
    }

    #endregion

    #region Check Internet

    IEnumerator CheckInternetAvailability()
    {
        bool internetPossiblyAvailable;
        // Only a local-area connection counts as possibly online, and carrier data follows
        // allowCarrierDataNetwork. Any other state sets false at once, without pinging.
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                internetPossiblyAvailable = true;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                internetPossiblyAvailable = allowCarrierDataNetwork;
                break;
            default:
                internetPossiblyAvailable = false;
                break;

        }

        if (!internetPossiblyAvailable)
        {
            internetAvailable = false;
            yield break;
        }

        yield return StartCoroutine(WaitForPing());

    }

    /// <summary>
    /// Checks a ping to a fixed host about once per frame: if it completes within two seconds,
    /// internetAvailable becomes true; otherwise it becomes false once that wait has passed.
    /// </summary>
    IEnumerator WaitForPing()
    {
        string pingAddress = "8.8.8.8";
        float waitingTime = 2.0f;
        Ping ping = new Ping(pingAddress);
        float pingStartTime = Time.time;
        while (true)
        {
            yield return new WaitForSeconds(Time.deltaTime);

            if (ping.isDone)
            {
                internetAvailable = true;
                break;
            }
            else if (Time.time - pingStartTime > waitingTime)
            {
                internetAvailable = false;
                break;
            }
        }

    }
    #endregion
}
