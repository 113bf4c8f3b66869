/*
 * Builds a straight road ahead of the player's car from pooled road pieces of one area type.
 * SetupArea gets the area's road tiles from AreaResourceManager and gives each tile id its own
 * pool. Each OnUpdate passes the car's z position to every pool, adds up the counts they return
 * and spawns that many pieces. Each spawn draws from the pool keyed by spawnNextId, then picks the
 * next id at random from that piece's allowed followers.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadSpawnManager : MonoBehaviour 
{
	public enum AreaType
	{
		Grass = 0,
		Desert = 1,
		City = 2,
		Snow = 3,
	}

	[System.Serializable]
	public class Area
	{
		public AreaType DriveArea;
		public RoadPiece[] RoadPieces;
		public RoadPiece[] CanSpawnAnywhere;
	}

	public static RoadSpawnManager Instance;

	public AreaType AreaTypeToCheckAgainst;
	AreaType m_CurrentAreaType;
	Area currentArea;

	public Dictionary<string, RoadPiecePool> roadPieceDict;

	int roadChunkCount = 0;
	/// <summary>
	/// Id of the pool the next spawn draws from. It starts as "1" and is reset to "1", so the
	/// dictionary lookup throws if the area has no piece with that id.
	/// </summary>
	string spawnNextId = "1";

	public int MaxRoadSpawn;
	public int PoolSize;

	public float DistanceBehindCarDespawn;
	[SerializeField] PlayerCarController carController;

	public float SpacingBetweenPieces;



	void Start () 
	{
		Instance = this;
		SetupArea();
	}

	public void CheckArea()
	{
		// Only a change in AreaTypeToCheckAgainst rebuilds the pools; calling again with the same
		// value does nothing.
		if (AreaTypeToCheckAgainst != m_CurrentAreaType)
		{
			ChangeArea();
		}
	}

	void SetupArea()
	{
		m_CurrentAreaType = AreaTypeToCheckAgainst;

		currentArea = new Area ();

		currentArea.DriveArea = m_CurrentAreaType;
		currentArea.RoadPieces = new RoadPiece[AreaResourceManager.Instance.GetEveryRoadTileFromArea(m_CurrentAreaType).Count];

		// If the area's first item is missing, every area is cleared and this one is loaded before
		// the tiles are read.
		if (AreaResourceManager.Instance.GetAreaItem (m_CurrentAreaType, 0) == null)
		{
			AreaResourceManager.Instance.ClearAllAreas();
			AreaResourceManager.Instance.LoadArea(m_CurrentAreaType);
		}

		for (int i = 0; i < currentArea.RoadPieces.Length; i++)
		{
			currentArea.RoadPieces[i] = AreaResourceManager.Instance.GetAreaItem(m_CurrentAreaType, i).GetComponent<RoadPiece>();

		}
		// Any piece of the area may follow one that names no followers.
		currentArea.CanSpawnAnywhere = currentArea.RoadPieces;

		roadPieceDict = new Dictionary<string, RoadPiecePool>();
		for (int i = 0; i < currentArea.RoadPieces.Length; i++)
		{
			RoadPiecePool rpp = new RoadPiecePool();
			rpp.DistanceBehindCarDespawn = DistanceBehindCarDespawn;
			rpp.Road = currentArea.RoadPieces[i];
			rpp.MaxRoadSpawn = 3;
			rpp.PoolSize = 3;
			rpp.Start();
			rpp.Id = currentArea.RoadPieces[i].id;
			roadPieceDict.Add(currentArea.RoadPieces[i].id, rpp);
		}

	}

	void ChangeArea()
	{
		DestroyCurrentArea();
		SetupArea();
	}

	void DestroyCurrentArea()
	{
		if (roadPieceDict.Count > 0)
		{
			foreach (KeyValuePair<string,RoadPiecePool> item in roadPieceDict) 
			{
				item.Value.DestroyPoolObjects();
			}
		}
		roadPieceDict.Clear();
	}


	public void OnUpdate()
	{
		if (!InGameSettingsMenu.Paused)
		{
			int chunksToSpawn = 0;
			foreach (KeyValuePair<string,RoadPiecePool> item in roadPieceDict) 
			{
				chunksToSpawn += item.Value.OnUpdate(carController.CarToControl.CarBody.position.z);
			}

			// The sum from all pools is spawned one piece at a time, each advancing the id chain.
			for (;chunksToSpawn > 0 ; chunksToSpawn--)
			{
				SpawnPiece();
			}
		}
	}

	void SpawnPiece()
	{

		RoadPiece rp = roadPieceDict[spawnNextId].SpawnPiece();
		if (rp.RoadCanSpawnNext != null && rp.RoadCanSpawnNext.Length > 0)
		{
			spawnNextId = rp.RoadCanSpawnNext[Random.Range(0, rp.RoadCanSpawnNext.Length)].id;
		}
		else
		{
			spawnNextId = currentArea.CanSpawnAnywhere[Random.Range(0, currentArea.CanSpawnAnywhere.Length)].id;
		}


		// Pieces line up along z. With SpacingBetweenPieces 20 and roadChunkCount 3, the piece
		// lands at z = 60 - 10 = 50 and y = -0.1.
		rp.RoadObject.transform.position = Vector3.forward * (SpacingBetweenPieces * roadChunkCount) - Vector3.up * 0.1f - Vector3.forward * 10;

		roadChunkCount++;

		rp.RoadObject.SetActive(true);
	}

	public void Clear()
	{
		roadChunkCount = 0;
		if (roadPieceDict.Count > 0)
		{
			foreach (KeyValuePair<string,RoadPiecePool> item in roadPieceDict) 
			{
				item.Value.Clear();
			}
		}
	}

	public void ClearAndReset()
	{
		roadChunkCount = 0;
		Clear();
		spawnNextId = "1";

		// Refills the road with MaxRoadSpawn pieces from z = -10, starting the chain again at id
		// "1".
		for (int i = 0; i < MaxRoadSpawn; i++)
		{
			SpawnPiece();
		}
	}



}
