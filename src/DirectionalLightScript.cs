/*
 * Sets the light's intensity to 0.35 by day or 0.15 by night, then removes this component.
 */
using UnityEngine;

public class DirectionalLightScript : MonoBehaviour
	{
	void Awake()
		{
		Light thisLight = GetComponent<Light>();
		bool dayTime = LaunchTimeScript.launchScript.dayTime;
		
		if( dayTime == true )
			thisLight.intensity = 0.35f;
		else
			thisLight.intensity = 0.15f;
		
		Destroy(this);
		}
	}
