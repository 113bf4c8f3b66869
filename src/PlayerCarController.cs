/*
 * Runs the player's car. It builds the selected car from saved data, turns keyboard input and
 * phone tilt into lean, and sets speed from accelerating, braking or coasting. It also handles
 * contact with other cars by capping speed, locking a side or starting a crash. Each frame
 * OnUpdate sets the camera's field of view and blur from speed and, while not crashed, runs the
 * base update, steering wheel, skid marks and NOS charge, then scores near misses, oncoming and
 * high-speed distance. A crash runs a coroutine that grows a broken-glass effect and then raises
 * CrashCar, and ResetCar respawns the car at the camera's follow z with a three-second blinking
 * invulnerability. Much state is inherited from CarController (CarToControl, acceleration,
 * TimeTrack, currentCarSpeed, NOSSpeed, canMoveLeft/Right), and OnStart must run before OnUpdate
 * because it caches carToControlPlayerCar.
 */
using UnityEngine;
using UnityEngine.UI;
using Trails; 
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Overrides CarController's start, update, speed, lean and collision hooks for the player's car;
/// Instance holds the controller that last ran OnStart.
/// </summary>
public class PlayerCarController : CarController
{
	/// <summary>
	/// Seconds the car must stay oncoming or at high speed without a break before distance starts
	/// counting toward that score in UpdateScore.
	/// </summary>
	private const float oncomingBeforeRecord = 1f, hightSpeedBeforeRecord = 1f;

	public delegate void CrashCarDel();
	/// <summary>
	/// Invoked by DelayedCrash without a null check, so a handler must be subscribed before any
	/// crash can finish.
	/// </summary>
	public event CrashCarDel CrashCar;

	[SerializeField] private CameraFilterPack_TV_BrokenGlass glassSmashEffect;
	[SerializeField] private CameraFilterPack_Blur_Radial_Fast radialBlur;


	/// <summary>
	/// minSpeedForNearMiss is compared with currentCarSpeed in RayCastNearbyCars;
	/// distanceTravelledMod divides the car's z to give GameManager.DistanceTravelled.
	/// </summary>
	[SerializeField] private float minSpeedForNearMiss, distanceTravelledMod;

	/// <summary>
	/// Base score for one near miss, multiplied by the current chain multiplier.
	/// </summary>
	[SerializeField] private int scorePerNearMiss;

	//camera stuff
	[SerializeField] private Camera cam;
	/// <summary>
	/// Recomputed every unpaused frame in OnUpdate; before the first update it is the float default
	/// of 0.
	/// </summary>
	private float FieldOfView;
	[SerializeField] private float StartFieldOfView;
	[SerializeField] private float BoostFieldOfView;
	/// <summary>
	/// Extra field of view added by NOS, ramped by NOSUp between 0 and BoostFieldOfView −
	/// StartFieldOfView and zeroed on reset.
	/// </summary>
	private float CurrentBoostFieldOfView;
	[SerializeField] private float HighSpeedFieldOfView;

	//NOS Stuff
	[SerializeField] private float timeTillNOSFull;
	/// <summary>
	/// Seconds of NOS charge, capped at timeTillNOSFull; it is zeroed on start, on a crash and at
	/// the natural end of a boost.
	/// </summary>
	private float currentNOSFill;
	[SerializeField] private Button nosButton;
	[SerializeField] private Image nosImage;

	public CameraController camControl;

	/// <summary>
	/// Time.time of the last side hit; SetLean compares against it to hold lean at zero and ignore
	/// input for a short window.
	/// </summary>
	private float leanLock;
	

	public Text ScoreText;

	public TrailEmitter SkidMarksLeft;
	public TrailEmitter SkidMarksRight;

	/// <summary>
	/// Set for the duration of FlashCar after a respawn; HitCar and HittingCar ignore all contact
	/// while it is true.
	/// </summary>
	private bool isInvincible;
	/// <summary>
	/// NOSUp checks this every frame and stops at once when it is false, so crashes and resets
	/// clear it to end a boost.
	/// </summary>
	private bool canNos;

	// convert the CarToControl car into a player car to access teh specific functions that only player's want
	private PlayerCar carToControlPlayerCar;

	[SerializeField] private RoadSpawnManager roadSpawner;


	public static PlayerCarController Instance;

	/// <summary>
	/// Builds the chosen car and applies its stats, each the car's upgrade percentage times its
	/// maximum possible value (e.g. 0.5 × 4 gives MaxSpeed 2). Reset and ResetCar call this again
	/// after Clear has destroyed the previous car.
	/// </summary>
	public override void OnStart()
	{
		Instance = this;

		//make the car
		GameObject car = CarLoader.Instance.LoadCarWithWheels (PlayerData.CarSelected, CarData.GetDataForID (PlayerData.CarSelected).GetWheel());

		//adjust the specs for the car
		CarToControl = car.GetComponent<PlayerCar> ();
		CarToControl.MaxSpeed = CarData.GetMaxSpeedPercentageForId (PlayerData.CarSelected) * CarData.GetDataForID (PlayerData.CarSelected).GetMaxPossiblePower();
		CarToControl.Handling = CarData.GetMaxHandlingPercentageForId (PlayerData.CarSelected) * CarData.GetDataForID (PlayerData.CarSelected).GetMaxPossibleHandling();
		CarToControl.Breaking = CarData.GetMaxBrakingPercentageForId (PlayerData.CarSelected) * CarData.GetDataForID (PlayerData.CarSelected).GetMaxPossibleBreaking();
		CarToControl.Acceleration = CarData.GetMaxAccellerationPercentageForId (PlayerData.CarSelected) * CarData.GetDataForID (PlayerData.CarSelected).GetMaxPossibleAccelleration();
		CarToControl.NOSTime = CarData.GetMaxNOSTimeForId (PlayerData.CarSelected);
		CarToControl.PaintMat.SetColor ("_Color", CarData.GetDataForID (PlayerData.CarSelected).GetColor ());
		CarToControl.PaintMat.SetColor ("_Color2", CarData.GetDataForID (PlayerData.CarSelected).GetColor ());
		CarLoader.Instance.LoadRoofDecal (CarToControl as PlayerCar, CarData.GetDataForID (PlayerData.CarSelected).GetRoofDecal());
		CarLoader.Instance.LoadBonnetDecal (CarToControl as PlayerCar, CarData.GetDataForID (PlayerData.CarSelected).GetBonnetDecal ());

		if (glassSmashEffect != null) 
		{
			glassSmashEffect.enabled = false;
		}

		camControl.SetCar (car.GetComponent<PlayerCar>());


		CarCrashed = false;
	
		base.OnStart ();

		// Assigned after base.OnStart so the PlayerCar's own start speed is what the car begins
		// with.
		CarToControl.ForwardSpeed = (CarToControl as PlayerCar).StartSpeed;
		currentCarSpeed = (CarToControl as PlayerCar).StartSpeed;

		// Skid emitters ride on the car body, 0.75 to each side, slightly low and 1 unit back;
		// Clear detaches them again before the car is destroyed.
		SkidMarksLeft.transform.parent = CarToControl.CarBody;
		SkidMarksRight.transform.parent = CarToControl.CarBody;

		SkidMarksLeft.transform.localPosition = new Vector3(-0.75f, -0.108f, -1f);
		SkidMarksRight.transform.localPosition = new Vector3(0.75f, -0.108f, -1f);

		cam.fieldOfView = FieldOfView;
		currentNOSFill = 0;
		// Cached cast read every frame by OnUpdate, UpdateNOSAmount and NOSUp.
		carToControlPlayerCar = CarToControl as PlayerCar;
		carToControlPlayerCar.Boosting = false;

		// NOS starts empty and locked; the button is hidden completely for cars whose NOSTime is
		// zero or less.
		NOSSpeed = 0;
		nosButton.interactable = false;

		if(CarToControl.NOSTime <= 0)
		{
			nosButton.gameObject.SetActive(false);
		}
		else
		{
			nosButton.gameObject.SetActive (true);
		}

		// Stopping particles and clearing canNos makes any boost coroutine from a previous run
		// exit at its next check.
		StopNOSEffect ();
		canNos = false;
	}

	public void SetPaintBrightness()
	{
		if (CarToControl != null)
		{
			// Does nothing until a car has been built.
			CarToControl.PaintMat.SetFloat("_FakeSunIntensity", CarData.GetDataForID(PlayerData.CarSelected).GetPaintBrightness());
		}
	}

	/// <summary>
	/// Rebuilds the car, then moves its body to the given z while keeping x and y; ResetCar passes
	/// the camera's follow z.
	/// </summary>
	public void OnStart(float zPos)
	{
		OnStart ();
		CarToControl.CarBody.position = new Vector3 (CarToControl.CarBody.position.x, CarToControl.CarBody.position.y, zPos);
	}

	public override void KillCar()
	{
		base.KillCar ();
	}

	/// <summary>
	/// Detaches the skid emitters first so destroying the car does not take them with it, and
	/// removes the collision handlers so the destroyed car stops calling back.
	/// </summary>
	public void Clear()
	{
		SkidMarksLeft.transform.parent = null;
		SkidMarksRight.transform.parent = null;

		camControl.Reset ();

		if (CarToControl != null) 
		{
			CarToControl.HitCar -= HitCar;
			CarToControl.HittingCar -= HittingCar;
			CarToControl.UnHitCar -= UnHitCar;

			Destroy (CarToControl.transform.gameObject);
		}
	}

	/// <summary>
	/// Full restart: re-applies the blur setting at zero intensity, destroys the car through Clear,
	/// clears boost view, crash state, side locks and invulnerability, then builds a fresh car.
	/// </summary>
	public void Reset()
	{
		if (PlayerData.Blur) 
		{
			radialBlur.enabled = true;
			radialBlur.Intensity = 0;
		}
		else 
		{
			radialBlur.enabled = false;
		}

		Clear ();
		CurrentBoostFieldOfView = 0;

		if (glassSmashEffect != null) 
		{
			glassSmashEffect.enabled = false;
		}

		CarCrashed = false;
		canMoveLeft = true;
		canMoveRight = true;
		isInvincible = false;

		OnStart ();
	}

	/// <summary>
	/// Stops the camera following, removes the collision handlers so no further hits register,
	/// marks the car crashed and grows the glass effect, then waits out the death time and any
	/// pause before raising CrashCar.
	/// </summary>
	private IEnumerator DelayedCrash()
	{
		SkidMarksLeft.transform.parent = null;
		SkidMarksRight.transform.parent = null;

		camControl.ResetFollow ();

		CarToControl.HitCar -= HitCar;
		CarToControl.HittingCar -= HittingCar;
		CarToControl.UnHitCar -= UnHitCar;

		float time = 0;

		if (glassSmashEffect != null)
		{
			glassSmashEffect.enabled = true;
			glassSmashEffect.Broken_Big = 0;
		}

		CarCrashed = true;

		int count = 0;

		// Also capped at 1000 frames, so the wait ends even if frame times stay very small.
		while(time < GameConstants.TIME_TO_WAIT_AFTER_DEATH && count < 1000)
		{
			if (glassSmashEffect != null) 
			{
				// 128 · time · 16 reaches the 128 cap after 1/16 s; for example at 0.03 s it is
				// 61.44.
				glassSmashEffect.Broken_Big = Mathf.Min (128, 128 * time * 16);
			}

			time += Time.deltaTime;
			count++;
			yield return new WaitForEndOfFrame ();
		}

		camControl.Reset ();

		// CrashCar is held back while the settings menu has the game paused.
		while (InGameSettingsMenu.Paused)
		{
			yield return new WaitForEndOfFrame ();
		}

		CrashCar ();

		yield return new WaitForEndOfFrame ();
	}

	// function called when you want to restart the car after crash
	public void ResetCar()
	{
		// Respawn after a crash: clears the crash and side locks, destroys the wreck, and rebuilds
		// the car where the camera is following.
		CarCrashed = false;
		canMoveLeft = true;
		canMoveRight = true;
		Clear ();

		if (glassSmashEffect != null)
		{
			glassSmashEffect.enabled = false;
		}

		OnStart (camControl.GetFollowZ());

		// Invulnerable until FlashCar ends, which is after three seconds unless another crash sets
		// CarCrashed first.
		isInvincible = true;
		StartCoroutine (FlashCar ());

		// The new car's headlights, with their illumination when present, are switched on at night
		// and off otherwise.
		if(CarToControl.Lights != null)
		{
			if(nightTime)
			{
				CarToControl.Lights.SetActive(true);

				if(CarToControl.LightsIllumination != null)
				{
					CarToControl.LightsIllumination.SetActive (true);
				}
			}
			else
			{
				CarToControl.Lights.SetActive(false);

				if(CarToControl.LightsIllumination != null)
				{
					CarToControl.LightsIllumination.SetActive (false);
				}
			}
		}

		StopCoroutine (NOSUp ());
		// Ends any boost and returns speed, NOSSpeed and the boost field of view to their starting
		// values.
		StopNOSEffect ();
		canNos = false;

		Debug.Log ("NOS STOP");
		CarToControl.ForwardSpeed = (CarToControl as PlayerCar).StartSpeed;
		currentCarSpeed = (CarToControl as PlayerCar).StartSpeed;
		NOSSpeed = 0;
		CurrentBoostFieldOfView = 0;
	}

	/// <summary>
	/// Toggles the visible body whenever more than 0.3 s has passed since the last toggle, for up
	/// to 3 s or until a crash. On exit it ends invulnerability and forces the body visible so it
	/// is never left hidden.
	/// </summary>
	private IEnumerator FlashCar()
	{
		float time = 0;
		float timeSinceFlash = 0;
		float timeBetweenFlash = 0.3f;

		while (time < 3 && !CarCrashed ) 
		{
			time += Time.deltaTime;
			timeSinceFlash += Time.deltaTime;

			if (timeSinceFlash > timeBetweenFlash) 
			{
				timeSinceFlash = 0;
				if (CarToControl != null)
				{
					CarToControl.CarBodyForRotation.gameObject.SetActive(!CarToControl.CarBodyForRotation.gameObject.activeInHierarchy);
				}
			}

			yield return new WaitForEndOfFrame ();
		}
					
		isInvincible = false;

		if(CarToControl != null) 
		{
			CarToControl.CarBodyForRotation.gameObject.SetActive(true);
		}

	}

	/// <summary>
	/// First contact with another collider. It is ignored while invulnerable or when the collider
	/// has no Car, and handled only once until UnHitCar clears Hitting. prevPrevCarPos decides the
	/// kind of hit: if its x overlaps the other car's x span it is a rear hit, otherwise a side
	/// hit.
	/// </summary>
	public override void HitCar (Collider collide)
	{
		if (CarToControl != null && !isInvincible) 
		{
			bool playSoundFX = true;
			Car carHit = collide.transform.GetComponent<Car>();

			canMoveLeft = true;
			canMoveRight = true;

			if(carHit != null)
			{
				if(!CarToControl.Hitting)
				{
					// Zeroing TimeTrack restarts the lerps in UpdateCarSpeed from the moment of
					// impact.
					FollowCam.Shake ();
					TimeTrack = 0;
					CarToControl.Hitting = true; 

					//if previous car is behind and the car isnt to the left or right of this car
					if((prevPrevCarPos.x < carHit.CarBody.position.x && prevPrevCarPos.x + (CarToControl.Extents.x / 2) >= carHit.CarBody.position.x - (carHit.Extents.x / 2)) || 
						(prevPrevCarPos.x >= carHit.CarBody.position.x && prevPrevCarPos.x - (CarToControl.Extents.x / 2) <= carHit.CarBody.position.x + (carHit.Extents.x / 2)))
					{
						// Rear hit on a car at x below zero in two-lane mode: speed becomes
						// negative (the other car's speed times crashMod), and the body is moved
						// to the other car's z minus its z extent plus 0.1.
						if(carHit.CarBody.position.x < 0 && GameManager.Instance.TwoLaneMode)
						{
							CarToControl.BlockedSpeed = -carHit.ForwardSpeed * carHit.crashMod;

							Vector3 pos = new Vector3(CarToControl.CarBody.position.x, CarToControl.CarBody.position.y, carHit.CarBody.position.z - carHit.Extents.z + 0.1f);
							CarToControl.CarBody.position = pos;
						}
						else
						{
							// While boosting, a rear hit on an AI car that CanBeSmashedOffRoad
							// neither caps speed nor crashes. Otherwise speed is capped at half
							// the other car's speed times crashMod, e.g. 1.0 × 0.8 / 2 = 0.4.
							if(carToControlPlayerCar.Boosting && collide.GetComponent<AICar>() != null && collide.GetComponent<AICar>().CanBeSmashedOffRoad)
							{
								playSoundFX = false;
							}
							else
							{
								CarToControl.BlockedSpeed = carHit.ForwardSpeed * carHit.crashMod / 2;
							}
						}
					}
					else
					{
						// If the x spans overlap, lock the direction toward the other car: right
						// when our left edge is at or left of its left edge, otherwise left. Lean
						// is reversed and halved to bounce away, and leanLock starts SetLean's
						// lockout.
						if(CarToControl.CarBody.position.x + CarToControl.Extents.x >= carHit.CarBody.position.x - carHit.Extents.x)
						{
							if(CarToControl.CarBody.position.x - CarToControl.Extents.x <= carHit.CarBody.position.x - carHit.Extents.x)
							{
								canMoveRight = false;
							}
							else
							{
								canMoveLeft = false;
							}

							CarToControl.lean *= -0.5f;
							leanLock = Time.time;

						}


						// A side hit on an AI car that CanBeSmashedOffRoad does not crash, unless
						// the two x positions are exactly equal.
						if(collide.GetComponent<AICar>() != null && collide.GetComponent<AICar>().CanBeSmashedOffRoad)
						{
							if(collide.transform.position.x < CarToControl.CarBody.position.x)
							{						
								playSoundFX = false;
							}
							else if(collide.transform.position.x > CarToControl.CarBody.position.x)
							{						
								playSoundFX = false;
							}
						}

						// Side contact caps speed at 80% of current, e.g. 2.0 gives 1.6.
						CarToControl.BlockedSpeed = CarToControl.ForwardSpeed * 0.8f;

					}

					// Crashes unless playSoundFX was cleared, but always when the hit car is at x
					// below zero in two-lane mode. The crash empties and locks NOS, swaps the
					// engine sound for the crash sound, shatters the glass and starts
					// DelayedCrash.
					if (playSoundFX || (carHit.CarBody.position.x < 0 && GameManager.Instance.TwoLaneMode)) 
					{
						StopCoroutine (NOSUp ());
						StopNOSEffect ();
						nosButton.interactable = false;
						currentNOSFill = 0;
						Debug.Log ("STOP NOS");
						canNos = false;
						GameAudioController.StopSound (GameAudioController.Instance.CarEngine);
						GameAudioController.PlaySound (GameAudioController.Instance.CarCrash);


						CarToControl.ShatterGlass ();

						StopCoroutine (DelayedCrash ());
						StartCoroutine (DelayedCrash ());

						if ((CarToControl as PlayerCar).CrashAnim != null) 
						{
							(CarToControl as PlayerCar).CrashAnim.Play ("carCrashAnim");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Called while contact continues and never starts a crash. If our front (z + extent) is no
	/// more than 5 past the other car's rear (z − extent), it blocks speed as HitCar does and sets
	/// Hitting. For example, front 12 and rear 8 gives 12 ≤ 13, so the car is blocked. Otherwise it
	/// clears Hitting and locks the side the other car is on.
	/// </summary>
	public override void HittingCar (Collider collide)
	{
		Car carHit = collide.transform.GetComponent<Car>();

		if(carHit != null && !isInvincible)
		{
			TimeTrack = 0;
			canMoveLeft = true;
			canMoveRight = true;

			if(CarToControl.CarBody.position.z + CarToControl.Extents.z <= carHit.CarBody.position.z - carHit.Extents.z + 5)
			{
				if(carHit.CarBody.position.x < 0 && GameManager.Instance.TwoLaneMode)
				{
					CarToControl.BlockedSpeed = -carHit.ForwardSpeed * carHit.crashMod;

					Vector3 pos = new Vector3(CarToControl.CarBody.position.x, CarToControl.CarBody.position.y, carHit.CarBody.position.z - carHit.Extents.z + 0.1f);
					CarToControl.CarBody.position = pos;
				}
				else
				{
					CarToControl.BlockedSpeed = carHit.ForwardSpeed * carHit.crashMod / 2;
				}

				CarToControl.Hitting = true;
			}
			else
			{
				CarToControl.Hitting = false;

				if(CarToControl.CarBody.position.x + CarToControl.Extents.x >= carHit.CarBody.position.x - carHit.Extents.x)
				{
					if(CarToControl.CarBody.position.x - CarToControl.Extents.x <= carHit.CarBody.position.x - carHit.Extents.x)
					{
						canMoveRight = false;
					}
					else
					{
						canMoveLeft = false;
					}
				}
			}
		}


	}

	/// <summary>
	/// Contact ended: lifts the speed block and both side locks and restarts TimeTrack.
	/// </summary>
	public override void UnHitCar (Collider collide)
	{
		TimeTrack = 0;
		CarToControl.Hitting = false; 
		canMoveLeft = true;
		canMoveRight = true;
	}

	public override void OnUpdate()
	{
		// Nothing, including camera and score, updates while the settings menu has paused the
		// game.
		if (!InGameSettingsMenu.Paused) 
		{
			if(radialBlur != null)
			{
				// Above speed 1.2, blur intensity is 0.05 · (speed − 1.68), e.g. 2.5 gives 0.041;
				// at or below 1.2 it is 0.
				if(carToControlPlayerCar.ForwardSpeed > 1.2f)
				{
					if(radialBlur.enabled)
					{
						radialBlur.Intensity = 0.05f * (carToControlPlayerCar.ForwardSpeed  - 0.48f - 1.2f);
					}
				}
				else
				{
					if(radialBlur.enabled)
					{
						radialBlur.Intensity = 0;
					}

				}
			}

			// Linear and unclamped in speed: StartFieldOfView at 0 and HighSpeedFieldOfView at
			// 2.5, plus the boost offset, e.g. 60 and 80 at speed 1.25 give 70.
			FieldOfView = StartFieldOfView + ((HighSpeedFieldOfView - StartFieldOfView) * (CarToControl.ForwardSpeed / 2.5f)) + CurrentBoostFieldOfView;
			cam.fieldOfView = FieldOfView;

			// Movement, wheel, skid marks and NOS charge stop after a crash, but score and the
			// speed readout, (ForwardSpeed + NOSSpeed) × barrierMult, still update.
			if (!CarCrashed) 
			{
				base.OnUpdate ();
				RotateCarWheel ();
				EmitTrail (150, 0);
				UpdateNOSAmount ();
			}

			UpdateScore ();
			GameManager.Instance.UpdateSpeed ((CarToControl.ForwardSpeed + NOSSpeed) * barrierMult);
		}
	}

	/// <summary>
	/// Eases the lean pivot toward pitch MaxVerticalLeanAngle · −acceleration and roll
	/// MaxHorizontalLeanAngle · −lean · Sensitivity, e.g. 10 × −0.5 × 1 = −5°. The step is
	/// deltaTime · Handling · 10, and the base rotation receives lean scaled by Sensitivity · 2.
	/// </summary>
	public override void RotateCarBody(float lean, float SpeedMod)
	{
		if (CarToControl.CarBodyForLean != null)
		{
			float leanVal = CarToControl.MaxHorizontalLeanAngle * -lean * PlayerData.Sensitivity;
			float accelerationLeanVal = CarToControl.MaxVerticalLeanAngle * -acceleration;

			Vector3 leanRot = new Vector3 (accelerationLeanVal, 0f, leanVal);
			CarToControl.CarBodyForLean.localRotation = Quaternion.Lerp(CarToControl.CarBodyForLean.localRotation, Quaternion.Euler( leanRot), Time.deltaTime * CarToControl.Handling * 10);
		}

		base.RotateCarBody (lean * PlayerData.Sensitivity * 2, SpeedMod);
	}

	/// <summary>
	/// Skid marks appear only within 0.2 of MaxSpeed. Braking starts both, lean above 0.5 starts
	/// the left and below −0.5 the right, and a new trail starts only on an emitter not already
	/// drawing. Any other case ends both.
	/// </summary>
	private void EmitTrail(float length = 150, float xOffset = 0)
	{
		if(SkidMarksLeft != null && SkidMarksRight != null)
		{
			if(acceleration < 0) // if braking
			{
				if((CarToControl.MaxSpeed - CarToControl.ForwardSpeed) < 0.2f)//if near top speed
				{
					if(SkidMarksLeft.IsEmitting() == false)
					{
						SkidMarksLeft.NewTrail (length, xOffset);
					}

					if(SkidMarksRight.IsEmitting() == false)
					{
						SkidMarksRight.NewTrail (length, xOffset);
					}
				}
				else // not near top speed
				{
					StopEmission();
				}
			}
			else if(CarToControl.lean > 0.5f && (CarToControl.MaxSpeed - CarToControl.ForwardSpeed) < 0.2f)// turning left near top speed
			{
				if(SkidMarksLeft.IsEmitting() == false)
				{
					SkidMarksLeft.NewTrail (length, xOffset);
				}
			}
			else if(CarToControl.lean < -0.5f && (CarToControl.MaxSpeed - CarToControl.ForwardSpeed) < 0.2f)// turning right near top speed
			{
				if(SkidMarksRight.IsEmitting() == false)
				{
					SkidMarksRight.NewTrail (length, xOffset);
				}
			}
			else
			{
				StopEmission();
			}
		}
	}

	private void StopEmission()
	{
		if(SkidMarksLeft != null && SkidMarksRight != null)
		{
			SkidMarksLeft.EndTrail();
			SkidMarksRight.EndTrail ();
		}
	}

	public override void Break()
	{
		base.Break ();
	}

	/// <summary>
	/// TimeTrack counts seconds since the last rebase (a hit, a boost, reaching MinSpeed) and
	/// drives the braking and coasting lerps, which start from currentCarSpeed.
	/// </summary>
	public override void UpdateCarSpeed()
	{
		TimeTrack += Time.deltaTime;

		if (CarToControl != null)
		{
			if(acceleration > 0)
			{
				// The step is A · dt · |0.15 / tan(v / 4A)|, so it shrinks as speed rises; e.g. A
				// 1, v 1 and dt 0.016 add about 0.0094. currentCarSpeed follows so a later brake
				// or coast starts from here.
				CarToControl.ForwardSpeed += Mathf.Abs(CarToControl.Acceleration * Time.deltaTime * (0.15f/Mathf.Tan(CarToControl.ForwardSpeed / (CarToControl.Acceleration * 4))));
				CarToControl.ForwardSpeed = Mathf.Clamp(CarToControl.ForwardSpeed, -100, CarToControl.MaxSpeed);
				currentCarSpeed = CarToControl.ForwardSpeed;

				UnBreak();
			}
			else if(acceleration < 0)
			{
				BreakLights ();

				// Divides 2 by the normalised speed, so braking is relatively faster near
				// MinSpeed; e.g. Min 0.5, Max 2.5 and current 1.5 give 4.
				float breakSpeed = 2 / ((currentCarSpeed - CarToControl.MinSpeed) / (CarToControl.MaxSpeed - CarToControl.MinSpeed)); 

				CarToControl.ForwardSpeed = Mathf.Lerp (currentCarSpeed, CarToControl.MinSpeed, TimeTrack * CarToControl.Breaking * breakSpeed);

				// Reaching MinSpeed ends braking and rebases the lerp start and TimeTrack.
				if(CarToControl.ForwardSpeed <= CarToControl.MinSpeed)
				{
					acceleration = 0;
					currentCarSpeed = CarToControl.ForwardSpeed;
					TimeTrack = 0;
				}

				CarToControl.ForwardSpeed =  Mathf.Clamp(CarToControl.ForwardSpeed, -100, CarToControl.MaxSpeed);
			}
			else
			{
				// Coasting eases from currentCarSpeed toward MinSpeed by TimeTrack ·
				// Decelleration.
				CarToControl.ForwardSpeed = Mathf.Lerp (currentCarSpeed, CarToControl.MinSpeed, TimeTrack * CarToControl.Decelleration);
				CarToControl.ForwardSpeed =  Mathf.Clamp(CarToControl.ForwardSpeed, -100, CarToControl.MaxSpeed);

				UnBreak();
			}

			SetLean ();

			// While blocked and not boosting, speed is capped at BlockedSpeed and floored at 0.
			if(CarToControl.Hitting && !carToControlPlayerCar.Boosting)
			{
				currentCarSpeed = CarToControl.BlockedSpeed;
				CarToControl.ForwardSpeed = Mathf.Clamp (CarToControl.ForwardSpeed, 0, CarToControl.BlockedSpeed);
			}
		}

		// Car engine sound
		float powerMult = (CarToControl.ForwardSpeed/CarToControl.MaxSpeed + 1.0f) * 4;
		// powerMult runs from 4 at rest to 8 at MaxSpeed, and pitch is (powerMult +
		// e^(sin(10·powerMult)/powerMult))/4 − 1, rising with a small ripple. At MaxSpeed: sin(80)
		// ≈ −0.994, e^−0.124 ≈ 0.883, pitch ≈ 1.22.
		float rippleFrequency = 10.0f; 
		float carPitch = (powerMult + Mathf.Exp(Mathf.Sin(rippleFrequency * powerMult) / powerMult)) / 4 - 1; 

		//make sure loading times are working out, pitch gets overwridden by load otherwise
		if (MenuManager.Instance.isShowinMenu ("InGameUI")) 
		{
			GameAudioController.LoopSoundWithPitch (GameAudioController.Instance.CarEngine, carPitch);
		}
	}

	/// <summary>
	/// Empty override, so calls to it do nothing for the player car.
	/// </summary>
	public override void RayCastForDistance()
	{
	}

	// add score for overtakes, time on oncoming and time at speed
	private void UpdateScore()
	{
		// add near miss score
		// gets the car and adds score to car with enough speed
		if(!CarCrashed)
		{
			// Near-miss rays run before the distance scores each frame.
			RayCastNearbyCars ();

			// adds score for time travelled on wrong side of the road
			if (GameManager.Instance.TwoLaneMode)
			{
				//x less than -1 because ramp between oncoming and player lane
				if(CarToControl.CarBody.position.x < -1 && CarToControl.ForwardSpeed * GameConstants.SPEEDO_MOD >= GameConstants.ONCOMING_SPEED_MIN)
				{
					// After oncomingBeforeRecord seconds at x below −1 and above the speed
					// minimum, each frame's z progress since prevCarPos is added and the running
					// total is reported, truncated to int. Breaking either condition zeroes both
					// timer and distance.
					oncomingTimer += Time.deltaTime;

					if(oncomingTimer >= oncomingBeforeRecord)
					{
						oncomingDistance += CarToControl.CarBody.position.z - prevCarPos.z;
						GameManager.Instance.Oncoming ((int)oncomingDistance);
					}
				}
				else
				{
					oncomingDistance = 0;
					oncomingTimer = 0;
				}
			}

			// adds score for time travelled at high speeds
			if(CarToControl.ForwardSpeed * GameConstants.SPEEDO_MOD >= GameConstants.HIGH_SPEED_MIN)//starts at a speed of 100 kph
			{
				// Same pattern as the oncoming score, keyed only on speed.
				highSpeedTimer += Time.deltaTime;

				if(highSpeedTimer >= hightSpeedBeforeRecord)
				{
					highSpeedDistance += CarToControl.CarBody.position.z - prevCarPos.z;
					GameManager.Instance.HighSpeed ((int)highSpeedDistance);
				}
			}
			else
			{
				highSpeedDistance = 0;
				highSpeedTimer = 0;
			}

			// z divided by distanceTravelledMod, e.g. 500 / 10 = 50.
			GameManager.Instance.DistanceTravelled = CarToControl.CarBody.position.z / distanceTravelledMod;
		}
	}

	/// <summary>
	/// Starts a boost: NOSUp runs, the button locks and particles play. TimeTrack and
	/// currentCarSpeed are rebased so speed lerps continue from the current speed.
	/// </summary>
	public void ActivateNOS()
	{	
		Debug.Log ("BOOSTY");

		canNos = true;

		StopCoroutine(NOSUp ());
		StartCoroutine(NOSUp ());
		nosButton.interactable = false;
		StartNOSEffect ();
		TimeTrack = 0;
		currentCarSpeed = CarToControl.ForwardSpeed;
	}

	/// <summary>
	/// Three phases. Over 2 s it raises speed toward MaxSpeed and ramps NOSSpeed and the boost
	/// view; it then holds for NOSTime and ramps both down over 1 s. The meter drains through the
	/// first two phases as 1 − elapsed/(2 + NOSTime), e.g. NOSTime 3 at 2.5 s gives 0.5.
	/// </summary>
	private IEnumerator NOSUp()
	{
		float time = 0;
		float timeInNos = CarToControl.NOSTime;
		float timeToFullNos = 2;
		float timeToNosDown = 1;

		float timeToEmptyNOS = timeToFullNos + timeInNos;
		float nosFillTime = 0;

		carToControlPlayerCar.Boosting = true;

		while (time < timeToFullNos) 
		{
			if(!canNos)
			{
				yield break;
			}

			Debug.Log ("NOS");

			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
			nosFillTime += Time.deltaTime;
			nosImage.fillAmount = 1 - nosFillTime / timeToEmptyNOS;

			// Each frame closes time/2 of the gap to MaxSpeed, e.g. speed 1, max 2.5 and time 0.5
			// give 1.375.
			CarToControl.ForwardSpeed = CarToControl.ForwardSpeed + (time / timeToFullNos * (CarToControl.MaxSpeed - CarToControl.ForwardSpeed));
			currentCarSpeed = CarToControl.ForwardSpeed;
			NOSSpeed = (time  / timeToFullNos * MAX_NOS_SPEED);
			CurrentBoostFieldOfView = ((BoostFieldOfView - StartFieldOfView) * (time / timeToFullNos));
		}

		while (timeInNos  > 0) 
		{
			timeInNos -= Time.deltaTime;
			nosFillTime += Time.deltaTime;
			nosImage.fillAmount = 1 - (nosFillTime / timeToEmptyNOS);

			yield return new WaitForEndOfFrame ();

			if(!canNos)
			{
				yield break;
			}
		}

		StopNOSEffect ();
		nosImage.fillAmount = 0;

		while (time > 0) 
		{
			yield return new WaitForEndOfFrame ();
			// time falls at twice real speed, so going from 2 back to 0 takes 1 s.
			time -= Time.deltaTime * timeToFullNos / timeToNosDown;

			if(time < 0)
			{
				time = 0;
			}

			NOSSpeed = (time / timeToFullNos * MAX_NOS_SPEED);
			CurrentBoostFieldOfView = ((BoostFieldOfView - StartFieldOfView) * (time / timeToFullNos));

			if(!canNos)
			{
				yield break;
			}
		}


		currentNOSFill = 0;
		cam.fieldOfView = FieldOfView;
		carToControlPlayerCar.Boosting = false;
	}

	/// <summary>
	/// Charges only while not boosting, e.g. timeTillNOSFull 10 gives 0.4 after 4 s. On reaching
	/// full it clamps and unlocks the button, and charging stays stopped until currentNOSFill is
	/// zeroed again.
	/// </summary>
	private void UpdateNOSAmount()
	{
		if(currentNOSFill < timeTillNOSFull && !carToControlPlayerCar.Boosting)
		{
			currentNOSFill += Time.deltaTime;

			if(currentNOSFill >= timeTillNOSFull)
			{
				currentNOSFill = timeTillNOSFull;

				nosButton.interactable = true;
			}

			nosImage.fillAmount = currentNOSFill / timeTillNOSFull;
		}
	}

	/// <summary>
	/// Running totals and timers for UpdateScore, zeroed whenever their condition lapses.
	/// </summary>
	private float oncomingDistance;
	private float highSpeedDistance;
	private float oncomingTimer;
	private float highSpeedTimer;

	/// <summary>
	/// UpdateScore calls to skip before casting near-miss rays again, set to 3 after a scored pass.
	/// </summary>
	private int checkAmount;
	/// <summary>
	/// Near-miss chain multiplier: it grows by one per scored miss and falls back to 1 after
	/// timeTillMultiplierReset seconds without one, so a third quick miss scores 3 ·
	/// scorePerNearMiss.
	/// </summary>
	private int multiplier = 1;

	private float timeSinceMultiplier;
	[SerializeField] private float timeTillMultiplierReset;

	/// <summary>
	/// Only while moving forward, it casts 2.2-unit rays right and left from the previous position
	/// at height 0.3. An AI car hit there, not in contact and not yet passed, scores when a ray at
	/// the current z no longer hits anything and speed exceeds minSpeedForNearMiss. Marking Passed
	/// stops that car scoring twice.
	/// </summary>
	private void RayCastNearbyCars()
	{
		if(multiplier > 1)
		{
			timeSinceMultiplier += Time.deltaTime;

			if(timeSinceMultiplier >= timeTillMultiplierReset)
			{
				multiplier = 1;
			}
		}

		if(checkAmount > 0)
		{
			checkAmount--;
		}
		else
		{
			RaycastHit hit;
			Ray ray1 = new Ray(prevCarPos + (Vector3.up * 0.3f), CarToControl.CarBody.right);

			if(CarToControl.CarBody.position.z > prevCarPos.z && Physics.Raycast(ray1, out hit, 2.2f))
			{
				Transform car = hit.transform;
				AICar aiCar = car.GetComponent<AICar>();

				if(aiCar != null && !aiCar.Hitting && !aiCar.Passed)
				{
					ray1 = new Ray(new Vector3(prevCarPos.x, prevCarPos.y, CarToControl.CarBody.position.z) + (Vector3.up * 0.3f), CarToControl.CarBody.right);

					if((currentCarSpeed > minSpeedForNearMiss) && !Physics.Raycast(ray1, 2.2f))
					{
						aiCar.Passed = true;
						GameManager.Instance.PassCar(scorePerNearMiss * multiplier, car.position);
						timeSinceMultiplier = 0;
						multiplier++;
						checkAmount = 3;
					}
				}
			}

			Ray ray2 = new Ray(prevCarPos + (Vector3.up * 0.3f), -CarToControl.CarBody.right);

			if(CarToControl.CarBody.position.z > prevCarPos.z && Physics.Raycast(ray2, out hit, 2.2f))
			{
				Transform car = hit.transform;
				AICar aiCar = car.GetComponent<AICar>();

				if(aiCar != null && !aiCar.Hitting && !aiCar.Passed)
				{
					ray2 = new Ray(new Vector3(prevCarPos.x, prevCarPos.y, CarToControl.CarBody.position.z) + (Vector3.up * 0.3f), -CarToControl.CarBody.right);

					if((currentCarSpeed > minSpeedForNearMiss) && !Physics.Raycast(ray2, 2.2f))
					{
						aiCar.Passed = true;
						checkAmount = 3;
						GameManager.Instance.PassCar(scorePerNearMiss * multiplier, car.position);
						timeSinceMultiplier = 0;
						multiplier++;
					}
				}
			}
		}
	}

	public override void SetLean()
	{
		// Between 0.1 and 0.35 s after a side hit lean is held at 0, so HitCar's bounce shows for
		// only 0.1 s; input is ignored until 0.35 s.
		if(Time.time - leanLock > 0.1f && Time.time - leanLock < 0.35f)
		{
			CarToControl.lean = 0;
		}

		if(Time.time - leanLock > 0.35f)
		{		
			CarToControl.lean = Input.GetAxis ("Horizontal");

			if(CarToControl.lean < 0 && !canMoveLeft)
			{
				CarToControl.lean = 0;
			}
			else if(CarToControl.lean > 0 && !canMoveRight)
			{
				CarToControl.lean = 0;
			}

			// double the tilt range
			float TiltingPhoneThreshold = 3.5f;
			// The tilt is scaled by 3.5 and clamped to ±1. For example, x = 0.2 gives a lean of
			// 0.7, and about 0.29 or more gives full lean. It adds to the keys' lean, and a side
			// blocked by a car stays blocked.
			float tiltingPhonePerFrame = Input.acceleration.x * TiltingPhoneThreshold;
			tiltingPhonePerFrame = tiltingPhonePerFrame < -1 ? -1 : tiltingPhonePerFrame;
			tiltingPhonePerFrame = tiltingPhonePerFrame > 1 ? 1 : tiltingPhonePerFrame;

			// Keys and tilt add before the clamp, e.g. 0.6 + 0.7 = 1.3 is limited to 1.
			CarToControl.lean = Mathf.Clamp(CarToControl.lean + tiltingPhonePerFrame, canMoveLeft ? -1 : 0, canMoveRight ? 1 : 0);

		}
	}

	private void RotateCarWheel()
	{
		if ((CarToControl as PlayerCar).SteeringWheel != null)
		{
			// The steering wheel rolls to MaxSteeringAngle · −lean, eased at the same rate as the
			// body lean.
			float leanVal = CarToControl.MaxSteeringAngle * -(CarToControl.lean);
			(CarToControl as PlayerCar).SteeringWheel.transform.localRotation = Quaternion.Lerp((CarToControl as PlayerCar).SteeringWheel.transform.localRotation, Quaternion.Euler(new Vector3 (0f, 0f, leanVal)), Time.deltaTime * CarToControl.Handling * 10);
		}
	}

	private void StartNOSEffect()
	{
		// Plays every NOS particle system; does nothing when the array is null.
		if((CarToControl as PlayerCar).NOSParticles != null)
		{
			for(int i = 0; i < (CarToControl as PlayerCar).NOSParticles.Length;  i++)
			{
				(CarToControl as PlayerCar).NOSParticles [i].Play ();
			}
		}
	}

	private void StopNOSEffect()
	{
		// Stops every NOS particle system; does nothing when the array is null.
		if((CarToControl as PlayerCar).NOSParticles != null)
		{
			for(int i = 0; i < (CarToControl as PlayerCar).NOSParticles.Length; i++)
			{
				(CarToControl as PlayerCar).NOSParticles [i].Stop ();
			}
		}
	}

	// The running flash, so a second horn stops it before it turns the lights off early.
	private IEnumerator flashLights;

	public void Horn()
	{
		GameAudioController.PlaySound (GameAudioController.Instance.Horn);
		if (flashLights != null)
		{
			StopCoroutine (flashLights);
		}
		flashLights = FlashLights ();
		StartCoroutine (flashLights);
	}

	// flashes the lights when horn is pressed
	private IEnumerator FlashLights()
	{
		// Lights go on for 0.3 s (capped at 1000 frames) and are switched off afterward only in
		// daytime, so at night they stay on.
		if(CarToControl.Lights != null)
		{
			CarToControl.Lights.SetActive(true);

			if(CarToControl.LightsIllumination != null)
			{
				CarToControl.LightsIllumination.SetActive (true);
			}
		}

		float timeLightsOn = 0.3f;
		float time = 0;
		int count = 0;

		while(time < timeLightsOn && count < 1000)
		{
			time += Time.deltaTime;
			count++;
			yield return new WaitForEndOfFrame ();
		}

		if(!nightTime && CarToControl.Lights != null)
		{
			CarToControl.Lights.SetActive(false);

			if(CarToControl.LightsIllumination != null)
			{
				CarToControl.LightsIllumination.SetActive (false);
			}
		}
	}
}
