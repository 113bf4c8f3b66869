/*
 * Holds the switchable camera set and hands the player's car to the dash and follow cameras; other
 * code reaches it through the static Instance set in Start.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{	
	public GameObject[] CameraArray;
	
	private int camArrayPos = 0;
	
	private GameObject currentCamera;
	
	public EdgeDetectEffect LineRender1;
	public EdgeDetectEffect LineRender2;
	
	[SerializeField]
	private Camera DashCam;
	
	[SerializeField]
	private FollowCamForCar FollowCamera;

	[HideInInspector]
	public PlayerCar CurrentCar;

	public static CameraController Instance;

	private void Start ()
	{
		// Every camera is deactivated and then the first is enabled, so only it starts active.
		if (CameraArray.Length > 0)
		{
			for(int i = 0; i < CameraArray.Length; i++)
			{
				CameraArray[i].SetActive(false);
			}
			
			currentCamera = CameraArray[0];
			currentCamera.SetActive(true);
		}
		else 
		{
			Debug.LogError("MUST SET AT LEAST ONE CAMERA IN CONTROLLER");
		}

		Instance = this;
	}

	public void SetCamera(bool on) 
	{
		currentCamera.GetComponent<Camera>().enabled = on;
		
	}

	private void Update ()
	{
		if(Input.GetKeyDown(KeyCode.C)) 
		{
			SwitchCamera();
		}
		if(Input.GetKeyDown(KeyCode.V)) 
		{
			SwitchRender();
		}
	}

	public void SetCar(PlayerCar car) 
	{
		CurrentCar = car;
		CurrentCar.DashCam = DashCam;
		// The dash camera is parented to the car's CamHolder with a zeroed local pose, so it rides
		// with the car until Reset unparents it.
		DashCam.transform.parent = CurrentCar.CamHolder.transform;
		DashCam.transform.localPosition = Vector3.zero;
		DashCam.transform.localRotation = Quaternion.identity;

		FollowCamera.FollowTarget = CurrentCar.CarBody;
		FollowCamera.CarToFollow = CurrentCar;

		FollowCamera.transform.position = new Vector3(-0.162f, 2.554f, -6.386f);
	}
		
	public void SwitchCamera()
	{
		currentCamera.SetActive(false);
		
		// camArrayPos only grows and the modulo wraps it; e.g. with three cameras, positions 3 and
		// 4 select cameras 0 and 1.
		camArrayPos++;
		currentCamera = CameraArray[camArrayPos % CameraArray.Length];
		currentCamera.SetActive(true);
	}
	
	public void SwitchRender()
	{}

	public void ResetFollow() 
	{
		FollowCamera.Reset();
	}

	public float GetFollowZ() 
	{
		return FollowCamera.GetLikelyCarZ();
	}

	public void Reset() 
	{
		DashCam.transform.parent = null;
		FollowCamera.Reset();
	}
}
