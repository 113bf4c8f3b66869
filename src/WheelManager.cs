using UnityEngine;

public class WheelManager : MonoBehaviour {
	#region Singleton

	public static WheelManager Instance;

	#endregion

	public WheelData[] WheelDataList;

	// Use this for initialization
	void Start () {
		// Instance is only set in Start, so scripts that read WheelManager.Instance before this
		// Start has run see null.
		Instance = this;
	}

	public WheelData GetDataForID(int ID)
	{
		foreach (WheelData data in WheelDataList)
		{
			if (data.WheelId == ID)
				return data;
		}
		// An unknown id throws rather than returning null, so callers must pass an id that is in
		// WheelDataList.
		throw new System.Exception("AGCharacterData.GetDataForType Exception: " + ID);
	}

	/// <summary>
	/// Esta función se llama en "ShowMenu" del script "MenuManager.cs"
	/// Si se muestra nuevamente el menú "GarageMenu", actualizará el texto con
	/// respecto al coche actual que tienes seleccionado actualmente.
	/// </summary>
	/// <param name="carId"></param>
	public void SetWheelButtonText(int carId)
	{
		foreach (WheelData data in WheelDataList)
		{
			// Entries without a PriceText are skipped inside SetPriceText.
			data.SetPriceText(carId);
		}
	}
}
