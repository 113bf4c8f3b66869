using UnityEngine;

// This class will be placed on the root object of every object we need to be downloadble of in our application

public class AssetData : MonoBehaviour
{	
	// The path to the resource
	public string Path;
	
	private GameObject _ObjectData;
	
	// Accessor for referencing the data from the prefab
	public GameObject ObjectData
	{
		// Logs but still returns null when Load hasn't succeeded; check IsLoaded first.
		get
		{
			if(_ObjectData == null)
			{
				// We haven't loaded the asset yet if we are here
				Debug.LogError(" Returning a GameObject that hasn't yet been loaded! [" + Path + "]");
			}
			return _ObjectData;
		}
	}
	
	// Used for determining if we've successfully loaded it
	public bool IsLoaded()
	{
		if (_ObjectData != null)
		{
			return true;
		}
		
		return false;
	}
	
	// A load call which will use the Resource library to load our object into the game
	public void Load()
	{
		// Resources.Load takes a path relative to a Resources folder, without file extension.
		_ObjectData = Resources.Load(Path, typeof(GameObject)) as GameObject;
		
		if (_ObjectData == null)
		{
			Debug.LogError(" Issue loading GameObject from path: " + Path);
		}
	}
	
	// Drops the reference to the loaded object
	public void Unload()
	{
		// The asset stays in memory until Unity unloads unused assets.
		_ObjectData = null;
	}
}
