/*
 * Applies a lighting preset for the current road area: sun light, ambient and fog colours, camera
 * background, day or night state, lightmaps and car paint brightness. Activate looks up the area
 * that roadSpawnMan reports in AreaSpecificLighting, and it falls back to this component's own
 * serialized values when no entry matches. It then swaps the shader and lightmap on that area's
 * material set and resets the fake-light material colours. Last, it pushes the chosen paint
 * brightness to the car materials, the selected car's data and the player car controller.
 */
using UnityEngine;
using System;
using Magic;

public class Weather : MonoBehaviour {

	public FakeLightMaterial[] MaterialsToDarken;
	[SerializeField]
	private bool nightTime;
	[SerializeField]
	private float sunIntensity;
	[SerializeField]
	private Color sunColour;
	[SerializeField]
	private Color ambientColour;
	[SerializeField]
	private Color fogColour;

	[SerializeField]
	private PlayerCarController playerCarController;
	[SerializeField]
	private Camera followCam;

	public LightmapToChange[] LightmapsToChange;
	public LightmapToChange[] LightmapsToChangeDesert;
	public LightmapToChange[] LightmapsToChangeCity;
	public LightmapToChange[] LightmapsToChangeSnow;
	public WaterToChange Water;

	public AreaSpecifics[] AreaSpecificLighting;
	public Material[] CarMaterialsToChange;
	/// <summary>
	/// Static copy of the night state applied by the last Activate call, shared across all Weather
	/// instances; the serialized nightTime field is only the fallback value.
	/// </summary>
	public static bool NightTime = false;
	public bool SunOn = true;
	public float CarPaintBrightness = 1f;
	/// <summary>
	/// Paint brightness chosen by the last Activate call, taken from the matching area entry or
	/// from CarPaintBrightness when no entry matches.
	/// </summary>
	float m_CarPaintBrightness = 1f;
	public Shader shader;
	public RoadSpawnManager roadSpawnMan;

	[Serializable]
	public class LightmapToChange{
		public Material Mat;
		public Texture Lightmap;
		
		public void SetLightmapAndShader(Shader shader){
			Mat.shader = shader;
			Mat.SetTexture("_LightMap", Lightmap);
		}
		
	}
	
	[Serializable]
	public class WaterToChange{
		public Material Mat;
		public Texture WaveTex;
		
		public void SetWaves(){
			Mat.SetTexture("_CutoffTex", WaveTex);
		}
		
	}
	
	[Serializable]
	public class AreaSpecifics{
		public Color SunColour;
		public Color AmbientColour;
		public Color FogColour;
		public float SunIntensity;
		public bool NightTime;
		public bool SunOn = true;
		public float CarPaintBrightness = 1f;
		public RoadSpawnManager.AreaType Area;
	}
		
	[Serializable]
	public class FakeLightMaterial{
		public Material MaterialToDarken;
		public Color MaterialColor;
		
		public void SetColour(){
			MaterialToDarken.color = MaterialColor;
		}
	}
	
	public virtual void Activate(Light light, CarController carController)
	{
		bool areaFound = false;

		// Every matching entry is applied in turn, so if two entries share an area, the later one
		// in the array wins.
		foreach(AreaSpecifics area in AreaSpecificLighting)
		{
			if(area.Area == roadSpawnMan.AreaTypeToCheckAgainst)
			{
				areaFound = true;

				light.gameObject.SetActive(area.SunOn);
			    light.intensity = area.SunIntensity;
				light.color = area.SunColour;
				RenderSettings.ambientLight = area.AmbientColour;
				RenderSettings.fogColor = area.FogColour;
				followCam.backgroundColor = area.FogColour;
				carController.ChangeTimeOfDay(area.NightTime);
				NightTime = area.NightTime;
				m_CarPaintBrightness = area.CarPaintBrightness;
			}
		}

		if(!areaFound)
		{
			m_CarPaintBrightness = CarPaintBrightness;
			light.gameObject.SetActive(SunOn);
		    light.intensity = sunIntensity;
			light.color = sunColour;
			RenderSettings.ambientLight = ambientColour;
			RenderSettings.fogColor = fogColour;
			followCam.backgroundColor = fogColour;
			carController.ChangeTimeOfDay(nightTime);
			NightTime = nightTime;
		}

		// Area types without a case here leave lightmaps unchanged; only Grass also swaps the
		// water wave texture.
		switch(roadSpawnMan.AreaTypeToCheckAgainst)
		{
		case RoadSpawnManager.AreaType.Desert:
			for(int i = 0; i < LightmapsToChangeDesert.Length; i++){
				LightmapsToChangeDesert[i].SetLightmapAndShader(shader);
			}
			break;
		case RoadSpawnManager.AreaType.Grass:
			for(int i = 0; i < LightmapsToChange.Length; i++){
				LightmapsToChange[i].SetLightmapAndShader(shader);
			}
			Water.SetWaves();
			break;
		case RoadSpawnManager.AreaType.City:
			for(int i = 0; i < LightmapsToChangeCity.Length; i++){
				LightmapsToChangeCity[i].SetLightmapAndShader(shader);
			}
			break;
		case RoadSpawnManager.AreaType.Snow:
			for(int i = 0; i < LightmapsToChangeSnow.Length; i++){
				LightmapsToChangeSnow[i].SetLightmapAndShader(shader);
			}
			break;
		}

		// Fake-light material colours are reset on every call, whatever the area.
		for(int i = 0; i < MaterialsToDarken.Length; i++){
			MaterialsToDarken[i].SetColour();
		}

		for(int i = 0; i < CarMaterialsToChange.Length; i++){
			CarMaterialsToChange[i].SetFloat("_FakeSunIntensity", m_CarPaintBrightness);
		}

		// The brightness is stored on the selected car's data before the player car controller is
		// told to update its paint.
		CarData.GetDataForID(PlayerData.CarSelected).SetPaintBrightness(m_CarPaintBrightness);
		playerCarController.SetPaintBrightness();
	}
}
