using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one AssetData list per area, built from AreaResourcePaths in the same order, so a list
/// index matches the path's array index.
/// </summary>
public class AreaResourceManager : MonoBehaviour 
{
	//SINGLETOOOOOOOOOOOOOOOOOOP
	public static AreaResourceManager Instance;
	void Awake()
	{
		// Instance is set in Awake, so a script that reads it in its own Awake may run first and
		// find it unset.
		Instance = this;
		Initialize();
	}

	public void ClearAllAreas()
	{
		for(int i = 0; i < m_GrassAreaAssetData.Count; i++)
		{
			m_GrassAreaAssetData[i].Unload();
		}
		ClearArea(RoadSpawnManager.AreaType.Desert);
		ClearArea(RoadSpawnManager.AreaType.City);
		ClearArea(RoadSpawnManager.AreaType.Snow);
		// Frees assets that are no longer referenced once the entries above are unloaded; Unity
		// runs this asynchronously.
		Resources.UnloadUnusedAssets();
	}
	public void ClearArea(RoadSpawnManager.AreaType areaType)
	{
		List<AssetData> areaAssetData = GetEveryRoadTileFromArea(areaType);
		for(int i = 0; i < areaAssetData.Count; i++)
		{
			areaAssetData[i].Unload();
		}
	}

	//List
	//used to get location of game objects
	private List<AssetData> m_GrassAreaAssetData;
	private List<AssetData> m_DesertAreaAssetData;
	private List<AssetData> m_CityAreaAssetData;
	private List<AssetData> m_SnowAreaAssetData;

	private void Initialize()
	{
		Instance = this;
		m_GrassAreaAssetData = new List<AssetData>();
		FillAssetList(AreaResourcePaths.GrassArea, m_GrassAreaAssetData);
		m_DesertAreaAssetData = new List<AssetData>();
		FillAssetList(AreaResourcePaths.DesertArea, m_DesertAreaAssetData);
		m_CityAreaAssetData = new List<AssetData>();
		FillAssetList(AreaResourcePaths.CityArea, m_CityAreaAssetData);
		m_SnowAreaAssetData = new List<AssetData>();
		FillAssetList(AreaResourcePaths.SnowArea, m_SnowAreaAssetData);
	}

	private void FillAssetList(string[] areaTiles, List<AssetData> assetList)
	{
		for(int i = 0; i < areaTiles.Length; i++)
		{
			AssetData newAsset = new AssetData();
			newAsset.Path = areaTiles[i];
			assetList.Add(newAsset);
		}
	}

	public void LoadArea(RoadSpawnManager.AreaType areaType)
	{
		if(areaType == RoadSpawnManager.AreaType.Grass)
		{
		   LoadAssetFromList(m_GrassAreaAssetData);
		}
		else if(areaType == RoadSpawnManager.AreaType.City)
		{
		   LoadAssetFromList(m_CityAreaAssetData);
		}
		else if(areaType == RoadSpawnManager.AreaType.Desert)
		{
		   LoadAssetFromList(m_DesertAreaAssetData);
		}
		else if(areaType == RoadSpawnManager.AreaType.Snow)
		{
		   LoadAssetFromList(m_SnowAreaAssetData);
		}
	}

	/// <summary>
	/// Entries that are already loaded are skipped, so repeating a call for the same area does not
	/// load them twice.
	/// </summary>
	public void LoadAssetFromList(List<AssetData> assetList)
	{
		for(int i = 0; i < assetList.Count; i++)
		{
			if(!assetList[i].IsLoaded())
			{
				assetList[i].Load();
			}
		}
	}

	//this grabs n item if it exists
	public GameObject GetAreaItem(RoadSpawnManager.AreaType areaType, int pos)
	{
		// Returns null when pos is past the end or that entry is not loaded yet; a negative pos
		// throws, because the count check lets it through.
		if(areaType == RoadSpawnManager.AreaType.Grass)
		{
			if(m_GrassAreaAssetData.Count > pos)
			{
				if(m_GrassAreaAssetData[pos].IsLoaded())
				{
					//managers allowing to get the actual game objects from the list index passed which is a GameObject
			   		return m_GrassAreaAssetData[pos].ObjectData;
				}
			}
		}
		else if(areaType == RoadSpawnManager.AreaType.City)
		{
			if(m_CityAreaAssetData.Count > pos)
			{
				if(m_CityAreaAssetData[pos].IsLoaded())
				{
					//managers allowing to get the actual game objects from the list index passed which is a GameObject
					return m_CityAreaAssetData[pos].ObjectData;
				}
			}
		}
		else if(areaType == RoadSpawnManager.AreaType.Desert)
		{
			if(m_DesertAreaAssetData.Count > pos)
			{
				if(m_DesertAreaAssetData[pos].IsLoaded())
				{
					//managers allowing to get the actual game objects from the list index passed which is a GameObject
					return m_DesertAreaAssetData[pos].ObjectData;
				}
			}
		}
		else if(areaType == RoadSpawnManager.AreaType.Snow)
		{
			if(m_SnowAreaAssetData.Count > pos)
			{
				if(m_SnowAreaAssetData[pos].IsLoaded())
				{
					//managers allowing to get the actual game objects from the list index passed which is a GameObject
					return m_SnowAreaAssetData[pos].ObjectData;
				}
			}
		}
		Debug.Log("AREA OUT OF BOUNDS " + areaType);
		return null;
	}

	/// <summary>
	/// Returns the manager's own list, not a copy, so changes made by callers affect later loads
	/// and lookups.
	/// </summary>
	public List<AssetData> GetEveryRoadTileFromArea(RoadSpawnManager.AreaType areaType)
	{
		if(areaType == RoadSpawnManager.AreaType.Grass)
		{
			return m_GrassAreaAssetData;
		}
		if(areaType == RoadSpawnManager.AreaType.City)
		{
		   	return m_CityAreaAssetData;
		}
		if(areaType == RoadSpawnManager.AreaType.Desert)
		{
		   	return m_DesertAreaAssetData;
		}
		if(areaType == RoadSpawnManager.AreaType.Snow)
		{
		   	return m_SnowAreaAssetData;
		}
		Debug.LogError("No tiles for area " + areaType);
		return null;
	}
}
