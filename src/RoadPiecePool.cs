/*
 * RoadPiece marks an instance of a road prefab. RoadPiecePool keeps a pool of copies of one Road
 * prefab. Start fills the pool with inactive copies. SpawnPiece hands out a random inactive piece
 * and grows the pool when none is free. It does not activate the piece it returns. OnUpdate sends
 * a piece back to the pool once it falls back past the despawn distance. Clear deactivates every
 * active piece, and DestroyPoolObjects destroys them all.
 */
using UnityEngine;

public class RoadPiece : MonoBehaviour
{
    public GameObject RoadObject;
    public RoadPiece[] RoadCanSpawnNext;
    public string id;
}

[System.Serializable]
public class RoadPiecePool
{
    public string Id;

    ObjectPool<RoadPiece> roadPool;

    public int PoolSize;
    public int MaxRoadSpawn;
    public RoadPiece Road;
    public float DistanceBehindCarDespawn;

    // Use this for initialization
    public void Start()
    {
        roadPool = new ObjectPool<RoadPiece>();
        roadPool.PoolSize = PoolSize;
        roadPool.MaxSpawn = MaxRoadSpawn;
        roadPool.Start();

        // ObjectPool.Start has already raised PoolSize to at least MaxRoadSpawn, so PoolSize 5
        // with MaxRoadSpawn 8 creates 8 copies.
        while (roadPool.CanAdd())
        {
            var road = MonoBehaviour.Instantiate(Road.gameObject);
            roadPool.AddToPool(road.GetComponent<RoadPiece>());
            road.SetActive(false);
        } // End for pool
    }

    public RoadPiece SpawnPiece()
    {
        RoadPiece rp = roadPool.GetRandomFromPool();

        // If we run out of cars, its not a problem, just spawn more and move on.
        if (rp == null)
        {
            // This creates a spike in white noise, which means the game will freeze slightly
            // However this shouldn't happen much since we pool the road pieces
            var road = MonoBehaviour.Instantiate(Road.gameObject);
            roadPool.ForceAddToPool(road.GetComponent<RoadPiece>());
            road.SetActive(false);

            // ForceAddToPool has just put one new inactive piece in the pool, so this retry finds
            // it and the recursion ends one level down.
            return SpawnPiece();
        }

        return rp;
    }

    public int OnUpdate(float zPos)
    {
        int amountDespawned = 0;

        if (roadPool.ActiveList.Count > 0)
        {
            // Only the oldest active piece, index 0, is checked, so at most one piece is despawned
            // per call and the result is 0 or 1. With DistanceBehindCarDespawn at -20 and the car
            // at z 100, a piece at z 75 gives -25 and is despawned, while one at z 90 gives -10
            // and stays.
            if (roadPool.ActiveList[0].RoadObject.transform.position.z - zPos <= DistanceBehindCarDespawn)
            {
                roadPool.ActiveList[0].gameObject.SetActive(false);
                roadPool.RemoveAt(0);
                amountDespawned++;
            }
        }

        return amountDespawned;
    }

    public void Clear()
    {
        if (roadPool.ActiveList.Count > 0)
        {

            // Clear deactivates each piece's RoadObject, whereas OnUpdate deactivates the
            // RoadPiece's own gameObject.
            foreach (var obj in roadPool.ActiveList)
                obj.RoadObject.SetActive(false);

        }

        roadPool.ClearActive();
    }

    public void DestroyPoolObjects()
    {
        if (roadPool.ActiveList.Count > 0)
        {
            foreach (var obj in roadPool.ActiveList)
                MonoBehaviour.Destroy(obj.RoadObject);
            roadPool.ActiveList.Clear();
            roadPool.ActiveList = null;
        }

        if (roadPool.InactiveList.Count > 0)
        {
            foreach (var obj in roadPool.InactiveList)
                MonoBehaviour.Destroy(obj.RoadObject);
            roadPool.InactiveList.Clear();
            roadPool.InactiveList = null;
        }

        // Once roadPool is null, Start must run again before any other method is used.
        roadPool = null;
    }

}
