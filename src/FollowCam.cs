/*
 * Moves a camera to follow a target transform at a per-axis offset with a fixed rotation, and adds
 * a short decaying shake. OnUpdate runs from Update and can be overridden. Once FollowTarget is
 * cleared, the camera keeps drifting forward for a fixed time. The shake state is static, so every
 * instance shares it.
 */
using UnityEngine;

public class FollowCam : MonoBehaviour 
{
	public Transform FollowTarget;

	public Camera camera;

	[SerializeField]
	protected Vector3 PositionFromTarget = Vector3.zero;

	[SerializeField]
	protected Vector3 PositionFromTargetHighSpeed = Vector3.zero;

	[SerializeField]
	protected Vector3 PositionFromTargetMainMenu;

	[SerializeField]
	protected Vector3 RotationFromTarget = Vector3.zero;

	[SerializeField]
	protected Vector3 RotationFromTargetHighSpeed = Vector3.zero;

	[SerializeField]
	protected Vector3 RotationFromTargetMainMenu;

	[SerializeField]
	private bool lockX;

	[SerializeField]
	private bool lockY;

	[SerializeField]
	private bool lockZ;

	[SerializeField]
	private bool followIfReverse;

	/// <summary>
	/// These are the offsets applied each update; Start copies PositionFromTarget into them, and
	/// subclasses may change them.
	/// </summary>
	protected float followX;

	protected float followY;

	protected float followZ;
	
	protected Transform camTran;

	[HideInInspector]
	public static FollowCam Instance; 

	/// <summary>
	/// The z step of the last follow update, reused by MoveAfterDeath.
	/// </summary>
	private float distanceMovedLastUpdate = 0;

	private float moveAfterDeath = 0;

	private static float shake_Intensity = 0;
		
	private static float shake_Decay = 0.1f;
	
	private static Vector3 origPosition;
	
	private static Quaternion origRotation;

	public bool IsOnMainMenu;

	private void Start()
	{
		camTran = camera.transform;
		camTran.rotation = Quaternion.Euler(RotationFromTarget);
		Instance = this;
		followX = PositionFromTarget.x;
		followY = PositionFromTarget.y;
		followZ = PositionFromTarget.z;
	}

	public void Reset() 
	{
		FollowTarget = null;
		moveAfterDeath = 0;
		shake_Intensity = 0;
		shake_Decay = 0f;
	}

	public float GetLikelyCarZ() 
	{
		// Estimates the target's z by removing the base z offset; e.g. a camera z of 94 with
		// offset -6 gives 100.
		return camTran.position.z - PositionFromTarget.z;
	}

	private void Update()
	{
		OnUpdate();
	}

	public virtual void OnUpdate() 
	{
		if(FollowTarget != null) 
		{
			// A locked axis uses its offset as an absolute coordinate instead of adding it to the
			// target's position.
			float xPos = lockX ? followX : FollowTarget.position.x + followX;
			float yPos = lockY ? followY : FollowTarget.position.y + followY;
			float zPos = lockZ ? followZ : FollowTarget.position.z + followZ;

			// Unless followIfReverse is set, the camera never moves back in z: if the target's z
			// drops, z is held and the step is recorded as 0.
			if(followIfReverse)  
			{
				distanceMovedLastUpdate = zPos - camTran.position.z;
				camTran.position = new Vector3(xPos, yPos, zPos);
			}
			else if(camTran.position.z <= zPos) 
			{
				distanceMovedLastUpdate = zPos - camTran.position.z;
				camTran.position = new Vector3(xPos, yPos, zPos);
			}
			else 
			{
				distanceMovedLastUpdate = 0;
				camTran.position = new Vector3(xPos, yPos, camTran.position.z);
			}
			if (!IsOnMainMenu)
			{
				camTran.rotation = Quaternion.Euler(RotationFromTarget);
			}
			else
			{
				camTran.rotation = Quaternion.Euler(RotationFromTargetMainMenu);
			}

			// The unshaken pose is stored before ShakeUpdate, so the shake is offset from it and
			// the pose is restored when the shake ends.
			origPosition = camTran.position;
			origRotation = camTran.rotation;
			
			ShakeUpdate();
		}
		else if(moveAfterDeath < GameConstants.TIME_TO_WAIT_AFTER_DEATH) 
		{
			moveAfterDeath += Time.deltaTime;
			MoveAfterDeath();
		}		
	}

	public virtual void MoveAfterDeath() 
	{
		camTran.position = new Vector3(camTran.position.x, camTran.position.y, camTran.position.z + distanceMovedLastUpdate);
	}

	public static void Shake()
	{
		shake_Intensity = 0.03f;
		shake_Decay = 0.003f;
	}
	

	void ShakeUpdate()
	{	
		if(shake_Intensity > 0)
		{
			transform.position = origPosition + Random.insideUnitSphere * shake_Intensity;
			transform.rotation = new Quaternion(
				origRotation.x + Random.Range(-shake_Intensity, shake_Intensity) * .2f, 
				origRotation.y + Random.Range(-shake_Intensity, shake_Intensity) * .2f, 
				origRotation.z + Random.Range(-shake_Intensity, shake_Intensity) * .2f, 
				origRotation.w + Random.Range(-shake_Intensity, shake_Intensity) * .2f);
			
			// Decay is applied per 1/60 s of elapsed time, so 0.03 / 0.003 lasts about ten frames
			// at 60 fps.
			shake_Intensity -= shake_Decay  * Time.deltaTime*60;
			if (shake_Intensity <= 0)
			{
				transform.position = origPosition;
				transform.rotation = origRotation;
			}
		}
	}
}
