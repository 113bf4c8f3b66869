/*
 * Keeps a fixed pool of AI traffic cars and moves them between InactiveCarList and two active
 * lists, one for oncoming cars and one for same-way cars. Start builds the pool. OnUpdate, driven
 * from outside, updates the active cars and returns to the pool any that leave a window around the
 * player's z. It also raises the spawn cap and lane chances linearly with
 * PlayerCarController.Instance.TimeTrack, then spawns new cars ahead of the player. carCount
 * mirrors the number of active cars and bounds every spawn. CrashCar halts updates and spawning
 * until ReviveCars, StartSpawn or Reset clears carCrashed.
 */
using UnityEngine;
using System.Collections.Generic;
using Magic;

public class AICarSpawner : MonoBehaviour
{
	
	public AICar[] AICarTypes;

	/// <summary>
	/// Least distance ahead of the player's z at which a same-way car may be placed; nearer spawn
	/// points are pushed out to it.
	/// </summary>
	private const int minimumDistanceCanSpawnInfront = 140;
	
	public List<AICar> ActiveCarListOncoming;
	public List<AICar> ActiveCarListSameWay;
	public List<AICar> InactiveCarList;
		
	public List<AICar> SameWayCarList;

	/// <summary>
	/// distanceMod = min(1 + DistanceTravelled / 0.625, 1.5); e.g. DistanceTravelled 0.125 gives
	/// 1.2, and anything from 0.3125 up gives 1.5, so spawn distances, which are divided by it,
	/// shrink to at most two thirds.
	/// </summary>
	private const float MaxDistanceMod = 1.5f;
	private const float DistanceTravelledDivider = 0.625f;
		
	[SerializeField]
	private PlayerCarController carController;
	
	[SerializeField]
	private int MaxSpawnDistance;
	
	[SerializeField]
	private int MinSpawnDistance;
	
	[SerializeField]
	private int MaxSpawnDistanceOncoming;
	
	[SerializeField]
	private int MinSpawnDistanceOncoming;

	private float baseCarMaxSpeed = 0.46f;
	
	[SerializeField]
	private int minCarSpawn = 5;

	[SerializeField]
	private int maxCarSpawn = 10;
	
	private float currentChancePerLane = 0;

	private float currentChancePerLaneOncoming = 0;
	
	private float currentMaxSpawnAmount;
	
	public int PoolSize = 30;
	
	/// <summary>
	/// Despawn window relative to the player's z: a car whose z offset is at or below the behind
	/// value, or at or above the ahead value, goes back to the pool.
	/// </summary>
	[SerializeField]
	private float DistanceBehindCarDespawn = -10;
	
	[SerializeField]
	private float DistanceInfrontCarDespawn = 400;
	
	/// <summary>
	/// Oncoming spawning runs when the player's z minus prevZ reaches this value divided by
	/// distanceMod; with the default -50 that holds unless the player has moved back past that
	/// amount.
	/// </summary>
	[SerializeField]
	private float DistanceBehindCarForSpawn = -50;
	
	/// <summary>
	/// A same-way wave spawns when the front of the furthest same-way car is less than this far
	/// ahead of the player.
	/// </summary>
	[SerializeField]
	private float DistanceFromPlayerToSpawn = 50;
	
	[SerializeField]
	private float minChancePerLane = 0.5f;
	
	[SerializeField]
	private float maxChancePerLane = 0.8f;
	
	[SerializeField]
	private float minChancePerLaneOncoming = 0.2f;
	
	[SerializeField]
	private float maxChancePerLaneOncoming = 0.4f;
	
	[SerializeField]
	private float timeTillMaxSpawnAmountReached = 30f;
	
	[SerializeField]
	private float timeTillMaxSpawnChanceReached = 30f;

	private int carCount = 0;
	
	private bool carCrashed = false;
	
	/// <summary>
	/// Speed given to the last spawned car in either direction; new speeds are re-rolled up to ten
	/// times while within 0.1 of it.
	/// </summary>
	private float prevSpeed = 0;

	private float prevZ = 0;

	[SerializeField]
	private float minSpeedForSameWaySpawn = 0.5f;

	private float distanceMod = 1f;
	
	private void Start() 
	{
		currentChancePerLane = minChancePerLane;
		currentChancePerLaneOncoming = minChancePerLaneOncoming;
		currentMaxSpawnAmount = minCarSpawn;
		// carCount equals the number of active cars, and a spawn needs carCount below a cap of at
		// most maxCarSpawn, so a pool this large holds an inactive car whenever a spawn is
		// attempted.
		if(PoolSize < maxCarSpawn) 
		{
			PoolSize = maxCarSpawn;	
		}

		ActiveCarListOncoming = new List<AICar>();
		ActiveCarListSameWay = new List<AICar>();
		InactiveCarList = new List<AICar>();
		// The pool is filled by cycling through AICarTypes until PoolSize instances exist: with
		// PoolSize 30 and four types, types 0 and 1 get eight each and types 2 and 3 get seven.
		// Each instance has its CarController wired and started before it is deactivated.
		for(int i =0; i < PoolSize;) 
		{
			for(int j =0; j < AICarTypes.Length; j++) 
			{
				GameObject aiCar = Instantiate(AICarTypes[j].gameObject);
				aiCar.GetComponent<AICar>().carController = aiCar.GetComponent<CarController>();
				aiCar.GetComponent<CarController>().OnStart();
				InactiveCarList.Add(aiCar.GetComponent<AICar>());
				
				aiCar.SetActive(false);
				i++;
				if(i >= PoolSize) 
					break;
			}
		}
	}
	
	public void ReviveCars() 
	{
		foreach(AICar aiCar in ActiveCarListOncoming) 
		{
			aiCar.carController.ReviveCar();
		}

		foreach(AICar aiCar in ActiveCarListSameWay) 
		{
			aiCar.carController.ReviveCar();
		}

		carCrashed = false;
	}
	
	public void StartSpawn() 
	{
		carCrashed = false;	
	}
	
	public void CrashCar() 
	{
		// While carCrashed is set, OnUpdate skips both car updates and spawning.
		carCrashed = true;
		foreach(AICar aiCar in ActiveCarListOncoming) 
		{
			aiCar.carController.KillCar();
		}
		foreach(AICar aiCar in ActiveCarListSameWay) 
		{
			aiCar.carController.KillCar();
		}
	}
	
	public void Reset() 
	{
		Clear();
		StartSpawn();
	}
	
	/// <summary>
	/// Unlike the despawn in UpdateCar, this does not zero velocities; spawning zeroes them again
	/// when a car is reused.
	/// </summary>
	public void Clear() 
	{
		foreach(AICar car in ActiveCarListOncoming) 
		{
			InactiveCarList.Add(car);
			car.gameObject.SetActive(false);
		}

		foreach (AICar car in ActiveCarListSameWay)
		{
			InactiveCarList.Add(car);
			car.gameObject.SetActive(false);
		}

		SameWayCarList.Clear();

		ActiveCarListSameWay.Clear();
		ActiveCarListOncoming.Clear();
		carCount = 0;
		prevZ = 0;
	}

	public void OnUpdate() 
	{
		distanceMod = Mathf.Min(1 + GameManager.Instance.DistanceTravelled / DistanceTravelledDivider, MaxDistanceMod);

		if(!carCrashed) 
		{
			float carZ = carController.CarToControl.CarBody.position.z;
			UpdateCar(ActiveCarListOncoming, carZ);
			UpdateCar(ActiveCarListSameWay, carZ);
			
			// The cap grows linearly with TimeTrack: with minCarSpawn 5, maxCarSpawn 10 and a time
			// of 30, TimeTrack 12 gives 5 + 12 * 5 / 30 = 7, and from 30 on it stays clamped at
			// 10.
			currentMaxSpawnAmount = minCarSpawn + ((PlayerCarController.Instance.TimeTrack * (maxCarSpawn - minCarSpawn)/ timeTillMaxSpawnAmountReached));
			currentMaxSpawnAmount = Mathf.Clamp(currentMaxSpawnAmount, minCarSpawn, maxCarSpawn);

			// Oncoming cars exist only in two-lane mode, and the same-way chance read by
			// SpawnCarsSameWay just below is refreshed only on this branch.
			if(carZ - prevZ >= (DistanceBehindCarForSpawn / distanceMod) && GameManager.Instance.TwoLaneMode)  
			{
				currentChancePerLane = minChancePerLane + ((PlayerCarController.Instance.TimeTrack * (maxChancePerLane - minChancePerLane)/ timeTillMaxSpawnChanceReached));
				currentChancePerLane = Mathf.Clamp(currentChancePerLane, minChancePerLane, maxChancePerLane);
				prevZ = carController.CarToControl.CarBody.position.z;
				SpawnCarsOncoming();
			}
			SpawnCarsSameWay();
		}
	}

	public void ForceLaneChange() 
	{
		float carZ = carController.CarToControl.CarBody.position.z;
		float carX = carController.CarToControl.CarBody.position.x;

		for(int i = 0; i < ActiveCarListOncoming.Count; i++) 
		{
			ActiveCarListOncoming[i].ForceCheckForLaneChange(carZ, carX);
		}

		for(int i = 0; i < ActiveCarListSameWay.Count; i++) 
		{
			ActiveCarListSameWay[i].ForceCheckForLaneChange(carZ, carX);
		}
	}
	private void UpdateCar(List<AICar> aiCarList, float carZ) 
	{
		// Each car checks for a lane change and runs its controller before the despawn test. After
		// RemoveAt the index steps back, so the car that moved into slot i is not skipped.
		for(int i = 0; i < aiCarList.Count; i++)
		{
			AICar car = aiCarList[i];
			car.CheckForLaneChange(carZ);
			car.carController.OnUpdate();
			// E.g. with the player at z 100 and a car at z 85 the offset is -15, at or below the
			// default -10, so the car is pooled.
			if(car.CarBody.position.z - carZ <= DistanceBehindCarDespawn || 
			   car.CarBody.position.z - carZ >= DistanceInfrontCarDespawn) 
			{
				aiCarList.RemoveAt(i);
				InactiveCarList.Add(car);
				carCount--;
				car.crashMod = 1f;
				car.rigidbody.angularVelocity = Vector3.zero;
				car.rigidbody.velocity = Vector3.zero;
				car.gameObject.SetActive(false);
				i--;
			}
		}
	}

	private void SpawnCarsOncoming() 
	{
		currentChancePerLaneOncoming = minChancePerLaneOncoming + ((PlayerCarController.Instance.TimeTrack * (maxChancePerLaneOncoming - minChancePerLaneOncoming) / timeTillMaxSpawnChanceReached));
		currentChancePerLaneOncoming = Mathf.Clamp(currentChancePerLaneOncoming, minChancePerLaneOncoming, maxChancePerLaneOncoming);
		float laneXChange = 0;
		for(int i =0; i < 2; i+=1) 
		{
			// Oncoming cars use lanes 0 and 1 only; the lane x is LANE_SPACING * lane - 6.4.
			laneXChange = GameConstants.LANE_SPACING*(i) - 6.4f;
			if(carCount < currentMaxSpawnAmount) 
			{
				float currentChanceRandom = Random.Range(0f, 1f);
				//Check if spawn cars
				if(currentChanceRandom <= currentChancePerLaneOncoming) 
				{
					int randomCarIndex = Random.Range(0, InactiveCarList.Count);
					AICar newCar = InactiveCarList[randomCarIndex];
					newCar.rigidbody.angularVelocity = Vector3.zero;
					newCar.rigidbody.velocity = Vector3.zero;
					InactiveCarList.RemoveAt(randomCarIndex);
					ActiveCarListOncoming.Add(newCar);
					newCar.CurrentLane = i;
					//SET SPEED
					if(GameManager.Instance.TwoLaneMode) 
					{
						newCar.CarBody.rotation = Quaternion.Euler(new Vector3(0,180,0));
					
						float newSpeed = Random.Range(newCar.OncomingMinSpeed, newCar.OncomingMaxSpeed);
						for(int j =0; j < 10 && Mathf.Abs(newSpeed - prevSpeed) < 0.1f; j++) 
						{
							newSpeed = Random.Range(newCar.OncomingMinSpeed, newCar.OncomingMaxSpeed);
						} 
						prevSpeed = newSpeed;
						// All three speeds get the same value, and they must be set before Reset,
						// which copies MinSpeed into the controller.
						newCar.MinSpeed = newSpeed;
						newCar.MaxSpeed = newSpeed; 
						newCar.SpeedToLerpTo = newSpeed;
					}
					//REAPOSITION CAR
					newCar.CarBody.position = (Vector3.forward * (Random.Range(MinSpawnDistanceOncoming, MaxSpawnDistanceOncoming)/distanceMod + carController.CarToControl.CarBody.position.z) + Vector3.right * laneXChange);
					carCount++;
					newCar.gameObject.SetActive(true);
					newCar.Reset();
				}
			}
		}
	}

	private void SpawnCarsSameWay() 
	{
		float playerCarSpeed = carController.currentCarSpeed;
		if(playerCarSpeed > minSpeedForSameWaySpawn) 
		{
			// furthestCar starts at the player's z and becomes the front (z plus half the z
			// extent) of any same-way car found ahead of it.
			float furthestCar = carController.CarToControl.CarBody.position.z;
			
			for(int i = 0; i < ActiveCarListSameWay.Count; i++) 
			{
				if(ActiveCarListSameWay[i].CarBody.position.z > furthestCar) 
				{
					furthestCar = ActiveCarListSameWay[i].CarBody.position.z + ActiveCarListSameWay[i].Extents.z/2;
				}
			}

			if(ActiveCarListSameWay.Count <= 0 || (furthestCar - carController.CarToControl.CarBody.position.z) < DistanceFromPlayerToSpawn) 
			{
				float laneXChange = 0;
				int startLane = 0;// Auto defaults to 0
				if(GameManager.Instance.TwoLaneMode) 
				{
					// In two-lane mode lanes 0 and 1 carry oncoming traffic, so same-way cars
					// start at lane 2.
					startLane = 2;
				}

				int carsSpawned = 0;
				int maxCarsSpawn = 3;
				for(int i =startLane; i < GameConstants.NUMBER_OF_LANES; i+=1) 
				{
					laneXChange = GameConstants.LANE_SPACING*(i) - 6.4f;
					if(carCount < currentMaxSpawnAmount && carsSpawned < maxCarsSpawn) 
					{
						float currentChanceRandom = Random.Range(0f, 1f);
						//Check if spawn cars
						if(currentChanceRandom <= currentChancePerLane) 
						{
							carsSpawned++;
							int randomCarIndex = Random.Range(0, InactiveCarList.Count);
							AICar newCar = InactiveCarList[randomCarIndex];
							newCar.rigidbody.angularVelocity = Vector3.zero;
							newCar.rigidbody.velocity = Vector3.zero;
							InactiveCarList.RemoveAt(randomCarIndex);
							ActiveCarListSameWay.Add(newCar);
							newCar.CurrentLane = i;
							newCar.CarBody.rotation = Quaternion.Euler(new Vector3(0,0,0));
							float newSpeed = Random.Range(newCar.SameWayMinSpeed, newCar.SameWayMaxSpeed);
							
							for(int j =0; j < 10 && Mathf.Abs(newSpeed - prevSpeed) < 0.1f; j++) 
							{
								newSpeed = Random.Range(newCar.SameWayMinSpeed, newCar.SameWayMaxSpeed);
							} 
							prevSpeed = newSpeed; 
							
							newCar.MinSpeed = newSpeed;
							// Speed is scaled to the player's car: 2.5 * 0.46 = 1.15, so a player
							// MaxSpeed of 1.15 leaves it unchanged and 2.3 gives 1 + (2 - 1) * 0.9
							// = 1.9 times.
							newCar.MinSpeed *= 1 + (carController.CarToControl.MaxSpeed / (2.5f * baseCarMaxSpeed) - 1)* 0.9f;
							newCar.MaxSpeed = newCar.MinSpeed; 
							newCar.SpeedToLerpTo = newCar.MinSpeed;
							SameWayCarList.Add(newCar);

							//REAPOSITION CAR
							float spawnDistance = UnityEngine.Random.Range(MinSpawnDistance, MaxSpawnDistance)/distanceMod + furthestCar;
							if(GameManager.Instance.TwoLaneMode) 
							{
								spawnDistance = UnityEngine.Random.Range(MinSpawnDistance, MaxSpawnDistance)/distanceMod * 2f + furthestCar;
							}
							// E.g. with the player at 0, no car ahead, a draw of 60 and
							// distanceMod 1, the spawn point of 60 is raised to 140.
							if((spawnDistance - carController.CarToControl.CarBody.position.z) < minimumDistanceCanSpawnInfront) 
							{
								spawnDistance = carController.CarToControl.CarBody.position.z + minimumDistanceCanSpawnInfront;
							}

							if((spawnDistance - furthestCar) < newCar.Extents.z/2) 
							{
								spawnDistance = spawnDistance + newCar.Extents.z/2;
							}
							newCar.CarBody.position = (Vector3.forward * spawnDistance + Vector3.right * laneXChange);
							carCount++;
							newCar.gameObject.SetActive(true);
							newCar.Reset();

							// furthestCar is recomputed after each spawn, so the next lane's car
							// in the same wave is placed beyond this one.
							for(int j = 0; j < ActiveCarListSameWay.Count; j++) 
							{
								if(ActiveCarListSameWay[j].CarBody.position.z > furthestCar) 
								{
									furthestCar = ActiveCarListSameWay[j].CarBody.position.z + ActiveCarListSameWay[j].Extents.z/2;
								}
							}
						}
					}
				}
			}	
		}
	}
}
