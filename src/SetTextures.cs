/*
 * Survives scene loads, gathers every material under EnvironmentMaterials at start, and on request
 * switches them all between a day shader and texture set and a night one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SetTextures : MonoBehaviour
{
	private Material[] materials;

	private string materialPath = "EnvironmentMaterials/";
	private string dayTimeString = "EnvironmentTextures/DayTime/";
	private string nightTimeString = "EnvironmentTextures/NightTime/";

	public Texture a;
	public Texture b;

	// Use this for initialization
	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Start ()
	{
		UnityEngine.Object[] loadedMaterials = Resources.LoadAll(materialPath, typeof(Material));

		materials = new Material[loadedMaterials.Length];

		for(int i = 0, l = loadedMaterials.Length; i < l; i++)
		{
			materials[i] = loadedMaterials[i] as Material;
		}
	}
	
	/// <summary>
	/// Call only after Start has filled materials; each texture is loaded by the material's name
	/// from the chosen folder, and a missing one leaves mainTexture null.
	/// </summary>
	public void SetMaterialTextures(bool dayTime)
	{
		string folderPath;
		Shader newShader;
		
		if(dayTime)
		{
			folderPath = dayTimeString;
			newShader = Shader.Find("Mobile/Diffuse");
		}else{
			folderPath = nightTimeString;
			newShader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
		}
		
		foreach(Material mat in materials)
		{
			mat.shader = newShader;
			// The old texture is unloaded before the new one replaces it, and UnloadUnusedAssets
			// then frees anything else left unreferenced.
			Resources.UnloadAsset(mat.mainTexture);
			mat.mainTexture = Resources.Load(folderPath + mat.name, typeof(Texture)) as Texture;
		}
		
		Resources.UnloadUnusedAssets();
	}

	private string GetRootDirectory()
	{
		int sun_comes_up = 6;
		int sun_goes_down = 18;

		int currentHour = DateTime.Now.Hour;

		// Hours 6 through 18 inclusive count as day, so 18:59 gives the day folder and 19:00 the
		// night folder.
		if(currentHour >= sun_comes_up && currentHour <= sun_goes_down){
			return dayTimeString;
		}
		
		return nightTimeString;
	}
}
