using UnityEngine;

public class DirectionalLightScript : MonoBehaviour
	{
	void Awake()
		{
		Light thisLight = GetComponent<Light>();
		bool two = LaunchTimeScript.launchScript.dayTime;
		
		if( two == true )
			thisLight.intensity = 0.35f;
		else
			thisLight.intensity = 0.15f;
		
		Destroy(this);
		}
	}
