/*
 * An AI traffic car that extends Car with oncoming and same-way speed ranges for the spawner, and
 * a Reset run each time the pool reuses it.
 */
using UnityEngine;
using Magic;

public class AICar : Car
{
	public bool CanTurn = false;
	public float OncomingMinSpeed = 0;
	public float OncomingMaxSpeed = 0;

	public float SameWayMinSpeed = 0;
	public float SameWayMaxSpeed = 0;
	[HideInInspector]
	public bool Passed = false;
	public bool CanBeSmashedOffRoad = false;
	
	[HideInInspector]
	public CarController carController;

	public override void Reset ()
	{
		base.Reset ();
		if(carController != null) 
		{
			carController.CarCrashed = false;
			// This takes the inherited MinSpeed, so the spawner sets MinSpeed before calling
			// Reset.
			carController.currentCarSpeed = MinSpeed;
		}
		Passed = false;
		if(Lights != null)
		{
			if(Weather.NightTime) 
			{
				Lights.SetActive(true);
			}
			else 
			{
				Lights.SetActive(false);
			}
		}
		else 
		{
			Debug.Log("LIGHTS BE NULL");
		}
	}
}
