/*
 * Follow camera for a car; its offset moves toward the high-speed offset as the car's forward
 * speed rises, and it drifts on at the car's last speed after losing its target.
 */
using UnityEngine;

public class FollowCamForCar : FollowCam
{
	public Car CarToFollow;

	private float carSpeed = 0;

	public override void MoveAfterDeath() 
	{
		camTran.position = new Vector3(camTran.position.x, camTran.position.y, camTran.position.z + carSpeed*Time.deltaTime*60);
	}

	public override void OnUpdate ()
	{	
		if(CarToFollow != null) 
		{
			if (!IsOnMainMenu)
			{
				// The fraction is ForwardSpeed / 2.5 and is not clamped: 1.25 gives halfway, and
				// speeds above 2.5 go past the high-speed offset.
				followX = PositionFromTarget.x + ((PositionFromTargetHighSpeed.x - PositionFromTarget.x)) * (CarToFollow.ForwardSpeed)/(2.5f);
				followY = PositionFromTarget.y + ((PositionFromTargetHighSpeed.y - PositionFromTarget.y)) * (CarToFollow.ForwardSpeed)/(2.5f);
				followZ = PositionFromTarget.z + ((PositionFromTargetHighSpeed.z - PositionFromTarget.z)) * (CarToFollow.ForwardSpeed)/(2.5f);
			}
			else
			{
				followX = PositionFromTarget.x + PositionFromTargetMainMenu.x;
				followY = PositionFromTarget.y + PositionFromTargetMainMenu.y;
				followZ = PositionFromTarget.z + PositionFromTargetMainMenu.z; 
			}
		}
		
		base.OnUpdate();
	
		if(CarToFollow != null) 
		{
			carSpeed = CarToFollow.ForwardSpeed;
		}
	}
}
