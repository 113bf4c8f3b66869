/*
 * Looks up ColorData entries by ColorId and refreshes every entry's price label for a given car.
 * Instance is set in Start, so it is still null during other objects' Awake.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ColorManager : MonoBehaviour
{
    public static ColorManager Instance;


    public ColorData[] ColorDataList;

    // Use this for initialization
    private void Start()
    {
        Instance = this;
    }

    public ColorData GetDataForID(int ID)
    {
        foreach (ColorData acd in ColorDataList)
        {
            if (acd.ColorId == ID)
                return acd;
        }

        // A missing id throws rather than returning null.
        throw new Exception("AGCharacterData.GetDataForType Exception: " + ID);
    }

    public void SetColorButtonText(int carId)
    {
        foreach (ColorData cd in ColorDataList)
        {
            cd.SetPriceText(carId);
        }
    }
}
