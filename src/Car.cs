using System;
using UnityEngine;

public class Car : MonoBehaviour
{
    #region VARIABLES

    /// <summary>
    /// Per-lap lane-change trigger distance is drawn from this range in Reset. If CanChangeLane is
    /// false, ChangeLaneDistance stays 0, and CheckForLaneChange can never fire because a distance
    /// is never below 0.
    /// </summary>
    private const float MIN_LANE_CHANGE_DIST = 40; // The distance away from a car that a car will start considering changing lane
    private const float MAX_LANE_CHANGE_DIST = 100; // The max distance can be changed to zero by some behaviours
    public float NOSTime = 3.0f; // Length of time the NOS effect lasts

    /// <summary>
    ///The is changing lane boolean is so the ai for the cars is not running while the car is trying to change lanes.
    /// </summary>
    [HideInInspector]
    public bool IsChangingLane; // is the car currently trying to change lanes
    public Material PaintMat; // The cars paint job

    [HideInInspector]
    public int CurrentLane; // 0, 1, 2 or 3, The lane the car is currently driving in

    /// <summary>
    /// SpeedToLerpTo is for when breaking to lerp smoothly towards a certain speed. The car will slow to the breaking speed 
    /// and then stay at that speed until the obstruction has cleared and it will begin to catch up to the correct speed it should be at.
    /// </summary>
    [HideInInspector]
    public float SpeedToLerpTo;

    /// <summary>
    ///MinSpeed and MaxSpeed finite running speed for the current level and modes.
    /// </summary>
    public float MinSpeed; // The minimum speed the car needs to travel at while breaking - relates to a cars base speed.
    public float PrevBaseSpeed; // The base speed before the car begins breaking i.e to catch up on a car in front
    public float MaxSpeed; // The maximum speed the car can travel at.
    public float Acceleration; // the acceleration speed.
    public float Decelleration; // the Deceleration speed.
    public float Handling; // the car handling speed - how fast the car reacts to input.
    public float Breaking; // The breaking speed

    public Transform CarBody; // The transform of the car body.

    /// <summary>
    /// CarBodyForRotation and CarBodyForLean are both sepperate due to the car rotating on one object(CarBody) to avoid a front end 
    /// and hook and CarBodyForRotation for spinning out in accidents. The body is split up for better efficiency.
    /// </summary>
    public Transform CarBodyForRotation; // The transform that will rotate in collisions/on leaning
    public Transform CarBodyForLean; // The transform that will lean in collisions/on leaning

    /// <summary>
    ///MaxSteeringAngle, MaxHorizontalLeanAngle, MaxVerticalLeanAngle and MaxSpinAngle: The max angle that the car should rotate/lean to.
    ///Changed from a transform to a float so that the car could apply a curve to the leaning instead of a linear rotation.
    /// </summary>
    public float MaxSteeringAngle;
    public float MaxHorizontalLeanAngle; // The max angle a car can lean horizontally in curves
    public float MaxVerticalLeanAngle; // The max angle a car can lean vertically on inclines
    public float MaxSpinAngle; // The angle a car spins at on crashes

    public bool CanChangeLane; // Will the car have the ability to randomly change lanes

    public float LaneChangeChance; // 0 - 100 - How likely the car is to change lanes when close to another car

    [HideInInspector]
    public bool HasChangedLanes; // When the car changes lanes, it is set to true to avoid being able to change again

    /// <summary>
    /// Stays 0 until Reset runs with CanChangeLane set. Until then both lane-change checks compare
    /// against 0 and never pass.
    /// </summary>
    private float ChangeLaneDistance; // The distance to check a lane change, randomly generated per car and reset every lap

    [HideInInspector]
    public bool ShouldChangeLane; // has the ai decided to change lanes
    public GameObject GlassShatter; // The GameObject with the glass shatter animation attached.
    public GameObject Lights; // The GameObject containing the meshes of the car lights.
    public GameObject LightsIllumination; // The GameObject containing the illumination for the lights

    [HideInInspector]
    public float ForwardSpeed; // How fars the car should translate in that frame

    [HideInInspector]
    public float BlockedSpeed; // The speed to brake to.

    public Vector3 ForwardVector; // The direction the car is facing.

    public GameObject BreakLightsOn; // The gameobject containing the meshes of the break lights being on.
    public GameObject LeftIndicator; // The indicator for breaking left - currently used as a hazard shared between both indicators
    public GameObject RightIndicator; // as above, for breaking right 
    public Transform[] Wheels; // The transforms of the 4 wheels on the car, to be spun when the car is moving.

    private BoxCollider collisionBox; // The BoxCollider component on the CarBody
    [HideInInspector]
    public Vector3 Extents; // The extents(size) of the collision box.

    [HideInInspector]
    public float lean; // The float that is applied for leaning, updated by controller
    [HideInInspector]
    public bool Hitting; // is the car currently in hitting state

    private bool checkedLane; // Has the car already checked for a lane change this lap

    public float crashMod = 1f; // Multiplier applied to the car movement while crashing

    #endregion
    #region AWAKE AND START METHODS

    // Use this for initialization
    void Start()
    {
        // Set up the reference to the BoxCollider component on the car
        collisionBox = GetComponent<BoxCollider>();
        // if the box collider is not null - ensure that the collider hasnt been deleted already.
        if (collisionBox != null)
        {
            // This is the full box size, not half of it. Callers halve it where they need a
            // half-width, as in the barrier checks in CarController.
            Extents = collisionBox.size; // The extents(size) is equal to the size of the box collider.
        }
    }

    #endregion
    #region UPDATE METHODS

    /// <summary> 
    /// The car starts checking for a lane change when it approaches a car within the range of the lane change distance
    /// We do this by declaring a min and max lane change distance and using the car apart function
    /// </summary> 
    public void CheckForLaneChange(float carToCheckZ)
    {

        // if we are close to the car
        if (Mathf.Abs(carToCheckZ - CarBody.position.z) < ChangeLaneDistance)
        {
            // Only one roll per lap. Once checkedLane is set, staying close to the car ahead gives
            // no further chances until Reset clears it.
            if (!checkedLane)
            {
                checkedLane = true;
                // The integer Random.Range returns 0..99. So a LaneChangeChance of 0 never changes
                // lane, 100 always does, and 30 gives a 30% chance.
                ShouldChangeLane = UnityEngine.Random.Range(0, 100) < LaneChangeChance; // roll the dice to see if we should change
            }

        }

    }

    /// <summary> 
    /// The car starts checking for a lane change when it approaches a car within the range of the lane change distance
    /// We do this by declaring a min and max lane change distance and using the car apart function
    /// </summary> 
    public void ForceCheckForLaneChange(float carToCheckZ, float carToCheckX)
    {

        // if we are close to the car
        if (Mathf.Abs(carToCheckZ - CarBody.position.z) < ChangeLaneDistance / 1.5f)
        {
            // Forced check with no dice roll. It needs two thirds of the normal Z distance and an
            // X gap under half a lane. With ChangeLaneDistance 60, the car must be within 40 units
            // in Z and 2 units in X.
            if (Mathf.Abs(carToCheckX - CarBody.position.x) < (ChangeLaneXDistance / 2))
            {
                // Also marks the lap as checked, so a later CheckForLaneChange on this lap will
                // not roll again.
                checkedLane = true;
                ShouldChangeLane = true;
            }
        }

    }

    public void ShatterGlass()
    {
        if (GlassShatter != null)
        {
            GlassShatter.SetActive(true);
        }
    }

    /// <summary>
    /// One lane width. IndicateAndMove also moves the car 4 units per lane change.
    /// </summary>
    private float ChangeLaneXDistance = GameConstants.LANE_SPACING;

    #endregion

    #region RESET AND FIXED UPDATE

    /// <summary>
    ///We reset when the player has finished a lap.
    ///The cars that can change lanes randomly generate how much distance they need to be from another car.
    /// </summary>
    public virtual void Reset()
    {
        if (GlassShatter != null)
        {
            GlassShatter.SetActive(false);
        }
        IsChangingLane = false;
        checkedLane = false;
        if (CanChangeLane)
        {
            // The float overload of Random.Range can return both ends, so the result is anywhere
            // from 40 to 100 inclusive.
            ChangeLaneDistance = UnityEngine.Random.Range(MIN_LANE_CHANGE_DIST, MAX_LANE_CHANGE_DIST);
        }
        // Cleared on every reset, so a lane-change decision made late in a lap never carries into
        // the next lap.
        ShouldChangeLane = false;
        lean = 0;
        // Restores full movement. A crash lerps this toward 0, and CarController multiplies every
        // translation by it.
        crashMod = 1;
        // Re-enables collision handling. CarController.HitCar ignores new hits while Hitting is
        // true.
        Hitting = false;
        HasChangedLanes = false;

        if (BreakLightsOn != null)
        {
            BreakLightsOn.SetActive(false);
        }
        if (LeftIndicator != null)
        {
            LeftIndicator.SetActive(false);
        }
        if (RightIndicator != null)
        {
            RightIndicator.SetActive(false);
        }
        // The forward direction is captured once per reset. The distance raycast uses this
        // captured value, not the live body direction, so a spinning car keeps looking straight
        // ahead.
        ForwardVector = CarBody.forward;
    }

    #endregion
    #region COLLISION EVENTS

    public delegate void HitCarDel(Collider collide);
    public delegate void HittingCarDel(Collider collider);
    public delegate void UnHitCarDel(Collider Collider);
    public event HitCarDel HitCar;
    public event HittingCarDel HittingCar;
    public event UnHitCarDel UnHitCar;

    /// <summary>
    /// Used to check when a car collides with a box collider.
    /// Controller sets up these events on their start methods and deals with their own methods the same way.
    /// </summary>
    /// <param name="collide">The Collider collided with</param>
    void OnTriggerEnter(Collider collide)
    {
        // The events have no subscribers until a controller's OnStart runs, so raising them
        // without this check would throw.
        if (HitCar != null)
        {
            HitCar(collide);
        }
    }

    /// <summary>
    /// Used to check if the car is constantly colliding with a box collider.
    /// Controller sets up these events on their start methods and deals with their own methods the same way.
    /// </summary>
    /// <param name="collide">The Collider collided with</param>
    void OnTriggerStay(Collider collide)
    {
        // Runs every physics step while overlapping, so subscribers must tolerate repeated calls.
        if (HittingCar != null)
        {
            HittingCar(collide);
        }
    }

    /// <summary>
    /// Used to check when a car stops colliding with a box collider.
    /// Controller sets up these events on their start methods and deals with their own methods the same way.
    /// </summary>
    /// <param name="collide">The Collider collided with</param>
    void OnTriggerExit(Collider collide)
    {
        if (UnHitCar != null)
        {
            UnHitCar(collide);
        }
    }

    #endregion
}
