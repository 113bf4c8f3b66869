/*
 * Generic pool that splits objects between an inactive list and an active list. Start must run
 * first: it raises PoolSize to at least MaxSpawn and creates both lists. Objects enter the
 * inactive list through AddToPool or ForceAddToPool. They move to the active list by index or at
 * random, and return through RemoveAt or ClearActive.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool<T>
{
    public List<T> ActiveList;
    public List<T> InactiveList;
    public int MaxSpawn;
    public int PoolSize;
    int inPool = 0;

    public void Start()
    {
        if (PoolSize < MaxSpawn)
            PoolSize = MaxSpawn;

        ActiveList = new List<T>();
        InactiveList = new List<T>();
    }

    public bool AddToPool(T obj)
    {
        // Returns true only for the add that fills the pool. With PoolSize 3 the results are
        // false, false, true, and then false with the object not stored.
        if (inPool < PoolSize)
        {
            InactiveList.Add(obj);
            inPool++;
            if (inPool < PoolSize)
                return false;
            else
                return true;
        }

        return false;
    }

    public void ForceAddToPool(T obj)
    {
        PoolSize++;
        InactiveList.Add(obj);
        inPool++;
    }

    public bool CanAdd()
    {
        return (inPool < PoolSize);
    }

    public void RemoveAt(int pos)
    {
        // The active item at pos is moved back to inactive; 0 is the oldest.
        var obj = ActiveList[pos];
        ActiveList.RemoveAt(pos);
        InactiveList.Add(obj);
    }

    public T GetFromPool(int pos)
    {
        T obj = InactiveList[pos];
        InactiveList.RemoveAt(pos);
        ActiveList.Add(obj);
        return obj;
    }

    public T GetRandomFromPool()
    {
        if (InactiveList.Count > 0)
        {
            int pos = UnityEngine.Random.Range(0, InactiveList.Count);
            T obj = InactiveList[pos];
            InactiveList.RemoveAt(pos);
            ActiveList.Add(obj);
            return obj;
        }

        // An empty inactive list yields default(T), which is null for reference types, so callers
        // must check.
        return default(T);
    }

    public void ClearActive()
    {
        if (ActiveList.Count > 0)
        {
            foreach (var obj in ActiveList)
                InactiveList.Add(obj);
            ActiveList.Clear();
        }
    }
}
