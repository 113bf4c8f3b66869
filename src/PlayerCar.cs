using UnityEngine;

public class PlayerCar : Car {
	
	#region Public Variables
	
	/// <summary>
	/// Hidden from the Inspector, so it cannot be wired there, though it stays public and
	/// serialized.
	/// </summary>
	[HideInInspector] public Camera DashCam; //The camera for rendering the dashboard
	public GameObject CamHolder; //Camera transform holder
	public GameObject SteeringWheel; //The wheel for visual steering
	public Animator CrashAnim; //Panzy at the wheel
	public Transform[] WheelParents; //Parent transforms of rear tires
	public Decal RoofDecalParent; //Parent object for roof decals
	public Decal BonnetDecal; //Bonnet decal
	public Decal LeftDecal; //Left door decal
	public Decal RightDecal; //Right door decal
	/// <summary>
	/// The 300 default applies only until a value is saved on the prefab or scene instance.
	/// </summary>
	public float SpeedCrashAt = 300.0f; // speed the car crashes at

	#endregion
	
	#region Public Properties

	/// <summary>
	/// Am I Boosting?
	/// </summary>
	public bool Boosting;
	
	#endregion
	
	#region Private Variables
	
	public ParticleSystem[] NOSParticles;//NOS particle systems
	public float StartSpeed; //The start top speed when NOS began

	#endregion
	

}
