/*
 * Looks up DecalData entries by DecalID or Name and refreshes their price labels for a car.
 * Instance is set in Start, so it can be null before then.
 */
using UnityEngine;
using System;

public class DecalManager : MonoBehaviour
{
    public static DecalManager Instance;
    public DecalData[] DecalDataList;

    // Use this for initialization
    private void Start()
    {
        Instance = this;
    }

    public DecalData GetDataForID(int ID)
    {
        foreach (DecalData acd in DecalDataList)
        {
            if (acd.DecalID == ID)
                return acd;
        }

        throw new Exception("AGCharacterData.GetDataForType Exception: " + ID);
    }

    public DecalData GetDataForName(string name)
    {
        foreach (DecalData acd in DecalDataList)
        {
            if (acd.Name == name)
                return acd;
        }

        // Unlike GetDataForID, a missing name returns null instead of throwing; when names repeat,
        // the first match wins.
        return null;
    }

    public void SetDecalButtonText(int carId)
    {
        foreach (DecalData cd in DecalDataList)
        {
            cd.SetPriceText(carId);
        }
    }
}
