using UnityEngine;

using System.Collections; // for Enumerator
using System.Collections.Generic;

public class CarController : MonoBehaviour {

    #region VARIABLES
    /// <summary>
    /// We need to define the car this controller will control.
    /// </summary>
    public Car CarToControl;
    private const float MAX_SPIN_OUT = 30.0f; // The angle which cars will spin when they bump into other cars
    private const float TIME_BETWEEN_HAZARD_BLINK = .3f; // The time between the hazard lights on cars blinking
    private const float TIME_BETWEEN_INDICATOR_BLINK = 0.2f; // The time between the indicators on cars blinking
    
    /// <summary>
    /// Any floats used locally to the car that are not important enough to store in the car class.
    /// </summary>
    protected float NOSSpeed; // Local for the time NOS will last
    private bool accelerating; // is the car accelerating?
    private bool breaking; // is the car breaking?

    /// <summary>
    ///acceleration is decelleration in disguise, we multiply the deceleration speed by this float.
    ///The car has a base decelleration speed and it can change lanes. This keeps the handling the same between all
    ///difference levels.
    /// </summary>
    [HideInInspector]
    public bool CarCrashed; // If the car has crashed and is waiting for a reset
    [HideInInspector]
    public float TimeTrack; // Used for accelerating and decelerating smoothly
    [HideInInspector]
    public float currentCarSpeed; // Used for accelerating and decelerating smoothly

    protected float acceleration; // Used for accelerating and decelerating smoothly
    
    /// <summary>
    ///We need up to 4 float value points from previous frames to calculate the steer angle of the car.
    ///This is due to one problem, if the car is on a straight, the angle is 0, if the car is on a curve, 
    ///the car needs to rotate until the bottom of the curve and then motion back upwards.
    ///IE:    ->
    ///         \
    ///          \
    ///           \
    ///            |
    ///            /
    ///        ->/
    ///
    ///The car needs to rotate after halfway on the curve and then straighten up as it continues further in the curve, if it did not do this, the
    ///car would spin out.
    /// </summary>
    /// 
    protected Vector3 prevCarPos;
    protected Vector3 prevPrevCarPos;
    ///spinMod : spinDirection - With spinDirection we asses what direction we should spin based on how we collided with another car
    ///In the direction the other car came through, spinMod shifts the spin rotation by 0 or 180 depending on if that car was on the wrong side of the road
    private float spinMod;
    private float spinDirection;

    private float hazardTime; // The time antil the next flash of hazard lights when crashed.
    private float indicatorTime; // The time antil the next flash of indicator lights.
    private int rayCount; // The number of ray checks so far this frame

    protected float distanceToSideSwipe = 1.7f; // The distance we check left and right to see if we bumped into another car
    [SerializeField]
    protected float MAX_NOS_SPEED = 0.05f; // The max speed to add to the car if it is using NOS.
    /// <summary>
    /// With a value of 1, crashMod decays by about deltaTime of its remaining value each frame,
    /// roughly 1/60 per frame at 60 fps.
    /// </summary>
    private float timeToSlowForCrash = 1; // The multiplier to be moving slower if a crash occurs.
    public bool nightTime = true; // Is it currently night time?
    protected bool canMoveLeft = true; // Can the car move left
    protected bool canMoveRight = true; // Can the car move right

    /// <summary>
    /// The other car's ForwardSpeed must exceed this, or the other car must be boosting, before an
    /// AI car can be knocked off the road.
    /// </summary>
    private float speedBeforeCoolCrash = 1.1f; // Speed needed to override the ai for crashes

    protected float barrierMult = 1; // Slows down the car if hitting a barrier.

    private int UpdatesBetweenChecks = 3; // How many frames to see if we should move lanes.
    #endregion
    #region UPDATE METHODS

    /// <summary>
    /// For the cars, if it is off and the time of day changes, this will light them up and vice versa
    /// </summary>
    /// <param name="nightTime"></param>
    public void ChangeTimeOfDay(bool nightTime)
    {
        // The flag is stored even when the car or its lights are missing, so a later check still
        // sees the current time of day.
        this.nightTime = nightTime;
        if (CarToControl != null && CarToControl.Lights != null)
        {
            if (nightTime)
            {
                CarToControl.Lights.SetActive(true);
                if (CarToControl.LightsIllumination != null)
                {
                    CarToControl.LightsIllumination.SetActive(true);
                }
            }
            else
            {
                CarToControl.Lights.SetActive(false);
                if (CarToControl.LightsIllumination != null)
                {
                    CarToControl.LightsIllumination.SetActive(false);
                }
            }
        }
    }

    #endregion
    #region START METHOD

    /// <summary>
    /// The start method which sets the delegates in the car class
    /// Will be overriden for difference controllers
    /// </summary>
    public virtual void OnStart()
    {
        // Each call adds another handler. Calling OnStart twice on the same car makes each
        // collision run HitCar twice.
        CarCrashed = false;
        CarToControl.HitCar += HitCar;
        CarToControl.HittingCar += HittingCar;
        CarToControl.UnHitCar += UnHitCar;
    }

    #endregion
    #region UPDATE METHODS

    /// <summary>
    /// The main update method which updates the cars speed, body position, and makes the ra cast for another car
    /// 
    /// Will be inherited by override car controllers to add functionality
    /// </summary>
    public virtual void OnUpdate()
    {
        // only use default update if we are racing
        if (!InGameSettingsMenu.Paused)
        {
            // If the car is not null and the car has not crashed.
            if (CarToControl != null && !CarCrashed)
            {
                // Update the cars speed
                UpdateCarSpeed();
                // Move the car forwards
                TranslateCarBody();
                // rotate the car on the body
                RotateCarBody(CarToControl.lean);
                // If the cars MinSpeed is currently 0, set it to the previous base speed
                // This is to account for the Car spawning into the world and its speed has not been applied yet.
                if (CarToControl.MinSpeed == 0)
                {
                    // MaxSpeed is set equal to MinSpeed, so the clamp in UpdateCarSpeed pins
                    // ForwardSpeed to exactly this speed.
                    CarToControl.MinSpeed = CarToControl.PrevBaseSpeed;
                    CarToControl.MaxSpeed = CarToControl.MinSpeed;
                }

                // Runs after the move, so any speed change it makes only takes effect on the next
                // frame's UpdateCarSpeed.
                RayCastForDistance();

                // Lane changes stop once a collision starts and stay off until Reset clears
                // Hitting.
                if (!CarToControl.Hitting)
                {
                    // Must run after RayCastForDistance on the same frame, because the Car-side
                    // check sets the flag this method consumes.
                    CheckForLaneChange();
                }
                SpinWheels();
            }
        }
    }

    public virtual void KillCar()
    {
        // Stops OnUpdate movement, ends any running lane-change coroutine, and suppresses hazard
        // and indicator flashing.
        CarCrashed = true;
    }

    public virtual void ReviveCar()
    {
        CarCrashed = false;
    }

    public virtual void UpdateCarSpeed()
    {

        // update the time track
        TimeTrack += Time.deltaTime;

        // We lerp the car forward speed for smoothness
        // We also clamp it so it never goes below the minimum speed and never goes over its max speed
        CarToControl.ForwardSpeed = Mathf.Lerp(currentCarSpeed, CarToControl.MinSpeed, TimeTrack * CarToControl.Decelleration);

        // RayCastForDistance keeps MaxSpeed equal to MinSpeed, so for cars driven by this base
        // update the clamp wins and ForwardSpeed is simply MinSpeed.
        CarToControl.ForwardSpeed = Mathf.Clamp(CarToControl.ForwardSpeed, CarToControl.MinSpeed, CarToControl.MaxSpeed);

        SetLean();

        // Here we do the spin out effect from collisions
        // Simply if the car is hitting, gradually decrease the car speed by the crash modifier and start spinning the car body
        if (CarToControl.Hitting)
        {
            // In two-lane mode a car with negative X halts at once and does not spin, because
            // crashMod 0 zeroes the whole translation.
            if (CarToControl.CarBody.position.x < 0 && GameManager.Instance.TwoLaneMode)
            {
                CarToControl.crashMod = 0;
            }
            else
            {
                // Eases crashMod toward 0 without ever quite reaching it. The car keeps creeping
                // forward while it spins.
                CarToControl.crashMod = Mathf.Lerp(CarToControl.crashMod, 0, Time.deltaTime * timeToSlowForCrash);
                SpinCar();
            }
            // The hazards keep blinking for as long as Hitting stays true, even after the car has
            // almost stopped.
            FlashHazards();
        }

    }
    /// <summary>
    /// Applies a Y axis rotation to the car modified by how hard it got hit.
    /// </summary>
    private void SpinCar()
    {
        if (CarToControl.CarBody != null)
        {
            // For example, a spinDirection of -1 with spinMod 180 gives -30 + 180 = 150 degrees. A
            // rear hit (direction 0) on the normal side gives 0, so the car does not turn.
            float spinAmount = (MAX_SPIN_OUT * spinDirection) + spinMod;
            // Spin around the car.
            CarToControl.CarBody.localRotation = Quaternion.Lerp(CarToControl.CarBody.localRotation,
                Quaternion.Euler(new Vector3(0, spinAmount, 0)), Time.deltaTime * CarToControl.Handling * 2);
        }
    }

    ///<summary>
    /// Depending on relative distance of car apart decides if the current car has collided with the other car or 
    /// if the other car has collided with the current car
    /// If the collision was to left, apply a force to the right, and vice versa, if it was behind apply a partial right and left force with n
    /// minimal spin force. Used for random accidents on straights, not done on curves or hard routes to avoid cars flying off the track with no remorse.
    /// </summary>
    /// <param name="collide">The Collider we have hit</param>
    public virtual void HitCar(Collider collide)
    {
        // get the reference to the car in the collision
        PlayerCar CarToRunInto = collide.transform.GetComponent<PlayerCar>();
        // Check the car is not currently hitting
        if (CarToRunInto != null && !CarToControl.Hitting)
        {

            bool behind = false;
            // Counts as "behind" when the other car's front is no more than 5 units ahead of our
            // rear. A boosting car never counts as behind, so a boost always gives a side hit.
            if (CarToRunInto.CarBody.position.z + CarToRunInto.Extents.z <=
                CarToControl.CarBody.position.z - CarToControl.Extents.z + 5 && !CarToRunInto.Boosting)
            {
                behind = true;
            }

            // Only AI cars can be knocked off the road. For other car types ai is null and only
            // the bump sound plays.
            AICar ai = CarToControl.transform.GetComponent<AICar>();

            if (collide.transform.position.x < CarToControl.CarBody.position.x && !behind)
            {
                // We are colliding from the right
                spinDirection = 1;
                // The other car must be faster than speedBeforeCoolCrash (1.1) or boosting. Slower
                // side contact only bumps.
                if (CarToRunInto.ForwardSpeed > speedBeforeCoolCrash || CarToRunInto.Boosting)
                {
                    if (ai != null && ai.CanBeSmashedOffRoad)
                    {
                        // all we are going to do is move the car to the left of you a LOT faster, should make it look pretty cool.
                        // Apply the force to move us to the left
                        float horizontalForce = UnityEngine.Random.Range(7000, 10000);
                        float verticalForce = UnityEngine.Random.Range(3000, 5000);
                        float forwardForce = UnityEngine.Random.Range(1000, 1500);
                        forwardForce = CarToRunInto.Boosting ? forwardForce * 30 : forwardForce;
                        CarToControl.transform.GetComponent<Rigidbody>().AddForce(horizontalForce, verticalForce, forwardForce);
                        CarToControl.transform.GetComponent<Rigidbody>().AddTorque(transform.up + Vector3.forward * UnityEngine.Random.Range(-2000, -3000));
                        GameAudioController.PlaySound(GameAudioController.Instance.CarCrash);
                    }
                    else
                    {
                        GameAudioController.PlaySound(GameAudioController.Instance.CarBump);
                    }
                }
                else
                {
                    GameAudioController.PlaySound(GameAudioController.Instance.CarBump);
                }
            }
            else if (collide.transform.position.x > CarToControl.CarBody.position.x && !behind)
            {
                // We are colliding from the left
                spinDirection = -1;

                if (CarToRunInto.ForwardSpeed > speedBeforeCoolCrash || CarToRunInto.Boosting)
                {
                    if (ai != null && ai.CanBeSmashedOffRoad)
                    {
                        // all we are going to do is move the car to the right of you a LOT faster, should make it look pretty cool.
                        // Apply the force to move us to the left
                        float horizontalForce = UnityEngine.Random.Range(7000, 10000);
                        float verticalForce = UnityEngine.Random.Range(3000, 5000);
                        float forwardForce = UnityEngine.Random.Range(1000, 1500);
                        forwardForce = CarToRunInto.Boosting ? forwardForce * 30 : forwardForce;
                        CarToControl.transform.GetComponent<Rigidbody>().AddForce(-horizontalForce, verticalForce, forwardForce);
                        CarToControl.transform.GetComponent<Rigidbody>().AddTorque(transform.up + Vector3.forward * UnityEngine.Random.Range(2000, 3000));
                        GameAudioController.PlaySound(GameAudioController.Instance.CarCrash);
                    }
                    else
                    {
                        GameAudioController.PlaySound(GameAudioController.Instance.CarBump);
                    }
                }
                else
                {
                    GameAudioController.PlaySound(GameAudioController.Instance.CarBump);
                }
            }
            else
            {
                // We are behind
                spinDirection = 0;
            }

            // In two-lane mode, cars with negative X face the opposite way. The spin is mirrored
            // and rotated 180 degrees so they spin relative to their own facing.
            if (CarToControl.CarBody.position.x < 0 && GameManager.Instance.TwoLaneMode)
            {
                spinDirection *= -1;
                spinMod = 180;
            }
            else
            {
                spinMod = 0;
            }

            // Latches the hit. Later triggers are ignored until Reset clears Hitting, so
            // spinDirection and spinMod stay fixed for the whole spin-out.
            CarToControl.Hitting = true;
        }
    }

    /// <summary>
    /// Not used, can be overriden if we want to add cool sparks in crashes or add sirens to a cop car.
    /// </summary>
    /// <param name="collide">The Collider we are currently Hitting</param>
    public virtual void HittingCar(Collider collide)
    {
    }

    /// <summary>
    /// Not used, same as above.
    /// </summary>
    /// <param name="collide">The Collider we have UnHit</param>
    public virtual void UnHitCar(Collider collide)
    {
    }

    #endregion

    #region BEHAVIOURS

    /// <summary>
    /// Fires off a RayCast to see if we are getting close to another car, if we are, we will lerp to the speed of that car to avoid accidents
    /// </summary>
    public virtual void RayCastForDistance()
    {
        // Eases the cruising speed toward the last target at half of deltaTime per frame. Setting
        // SpeedToLerpTo to the result means that, with no new target this frame, the speed just
        // holds.
        CarToControl.MinSpeed = Mathf.Lerp(CarToControl.MinSpeed, CarToControl.SpeedToLerpTo, Time.deltaTime * 0.5f);
        CarToControl.MaxSpeed = CarToControl.MinSpeed;
        CarToControl.SpeedToLerpTo = CarToControl.MinSpeed;

        // Create a ray
        RaycastHit hit;

        // Set up the ray
        Ray ray = new Ray(CarToControl.CarBody.position
            + Vector3.up * 0.3f
            - CarToControl.ForwardVector * 1.5f, CarToControl.ForwardVector);
        // Check its not null and we have hit a Car with our ray
        if (Physics.Raycast(ray, out hit, 35))
        {
            // Draw the ray line in the scene
            Debug.DrawRay(CarToControl.CarBody.position + Vector3.up * 0.3f
            - CarToControl.CarBody.forward * 1.5f, CarToControl.CarBody.forward * hit.distance);
            // a more general instance of a car controller
            CarController otherCar = hit.transform.GetComponent<CarController>();
            // Make sure its not null
            if (otherCar != null)
            {
                // Within 20 units the car matches the other car's speed at once. From 20 to 35
                // units, the range of the ray cast from 0.3 up and 1.5 behind the body, it only
                // retargets and eases.
                if (hit.distance < 20)
                {
                        // Get the previous base speed for navigation to lock in the speed to lerp to 
                        //this is due to the car stopping to brake at a car and then not speeding up again
                        //as it hits the return within its breaking speed
                        // it will then slowly lerp to the cars speed but brake as what we want it to do
                        CarToControl.PrevBaseSpeed = CarToControl.MinSpeed;
                        // And then set the cars base speed to the current cars speed to instantly brake
                        // Set the speed to lerp to the other cars speed
                        CarToControl.MinSpeed = otherCar.CarToControl.MinSpeed;
                        CarToControl.MaxSpeed = otherCar.CarToControl.MinSpeed;
                        CarToControl.SpeedToLerpTo = otherCar.CarToControl.MinSpeed;
                }
                else
                {
                    // Set the speed to lerp to the other cars speed
                    CarToControl.SpeedToLerpTo = otherCar.CarToControl.MinSpeed;
                }

                // Speeds within 0.03 count as matched, which turns the brake lights off. A larger
                // gap keeps them on.
                if (Mathf.Abs(CarToControl.MinSpeed - otherCar.CarToControl.MinSpeed) < 0.03f)
                {
                    UnBreak();
                }
                else
                {
                    BreakLights();
                }
            }
        }
        else
        {
            // Turns the brake lights off when the ray finds nothing in range.
            UnBreak();
        }
    }

    /// <summary>
    /// Child classes will override this method.
    /// </summary>
    public virtual void SetLean()
    {
    }

    #endregion

    #region ACCELERATING AND DECELLERATING

    /// <summary>
    /// Accelleration is a reverse decelleration.
    /// </summary>
    public void Accelerate()
    {
        // Resetting TimeTrack restarts the UpdateCarSpeed lerp from the current speed, so a press
        // does not cause a jump.
        accelerating = true;
        currentCarSpeed = CarToControl.ForwardSpeed;
        TimeTrack = 0.0f;
        acceleration = 1f;
    }

    public void AccelerateUp()
    {
        accelerating = false;
        if (!breaking)
        {
            // When neither pedal is held, the car coasts.
            Nothing();
        }
        else
        {
            Break();
        }
    }

    /// <summary>
    /// "Nothing" turns the acceleration and decelleration off, giving the effect of "Natural decelleration"
    /// If the player is not moving forwards or backwards, we may as well call them decelerating ;)
    /// </summary>
    public void Nothing()
    {
        // Does nothing while either pedal is still held, so releasing one pedal cannot cancel the
        // other.
        if (!accelerating && !breaking)
        {
            currentCarSpeed = CarToControl.ForwardSpeed;
            TimeTrack = 0.0f;
            acceleration = 0f;
        }
    }

    /// <summary>
    /// The break method, reduces the cars speed by the specified breaking speed.
    /// </summary>
    public virtual void Break()
    {
        breaking = true;
        // At or below MinSpeed the lerp is not restarted, since the clamp would keep the speed at
        // MinSpeed anyway.
        if (CarToControl.ForwardSpeed > CarToControl.MinSpeed)
        {
            currentCarSpeed = CarToControl.ForwardSpeed;
            TimeTrack = 0.0f;
            acceleration = -1f;
        }
    }

    public void BreakUp()
    {

        breaking = false;
        if (!accelerating)
        {
            Nothing();
        }
        else
        {
            // Releasing brake while accelerate is still held restarts acceleration from the
            // current speed.
            Accelerate();
        }
    }

    #endregion

    #region CAR TRANSLATION

    /// <summary>
    /// Moves the car body forward and left/right - the the input the car has.
    /// </summary>
    private void TranslateCarBody()
    {
        if (CarToControl != null)
        {
            // The sign of lean sets the side direction. The magnitude is capped separately on the
            // next line.
            int isLean = 1;
            if (CarToControl.lean < 0)
            {
                isLean = -1;
            }

            // The side speed is capped at Handling. For example, Handling 0.2, lean 0.5 and
            // Sensitivity 3 give 0.3, which is capped to 0.2.
            float carSpeed = Mathf.Min(Mathf.Abs(CarToControl.lean * CarToControl.Handling * PlayerData.Sensitivity), CarToControl.Handling);
            carSpeed *= isLean;

            // Clamp the car so it does not go off the screen on left or right.
            // Here these are set up for both one lane and two lane and actually feel fine, it could be better implementation such as checking weather theres a 
            // wall to that side of the car, i.e checking if theres a boundary, then this would also cover roads with shoulders
            // Right
            if (CarToControl.CarBody.position.x >= 8 - (CarToControl.Extents.x / 2) && CarToControl.lean > 0)
            {
                // The road edge is at x = ±8 minus half the car width; with Extents.x 2 the limit
                // is 7. Hitting it slows forward motion to 70% and cancels steering.
                barrierMult = 0.7f;
                carSpeed = 0;
                CarToControl.lean = 0;
                // A speed modifier of 100 snaps the body straight on the barrier instead of
                // easing.
                RotateCarBody(CarToControl.lean, 100);

                // Play its car sound
                if (prevCarPos.x < 8 - (CarToControl.Extents.x / 2))
                {
                    // prevCarPos still holds last frame's position here. The bump and shake only
                    // play on the first frame the car reaches the barrier, not every frame it
                    // rests on it.
                    GameAudioController.PlaySound(GameAudioController.Instance.CarBump);
                    // Shake the folowcam
                    FollowCam.Shake();
                }

                // Only the player is pushed back onto the road. AI cars may stay past the limit.
                if (CarToControl is PlayerCar)
                {
                    // Make sure the player isnt off
                    if (CarToControl.CarBody.position.x > 8 - (CarToControl.Extents.x / 2))
                    {
                        // if we are off the side, move us back onto the track
                        CarToControl.CarBody.position = new Vector3(8 - (CarToControl.Extents.x / 2), CarToControl.CarBody.position.y,
                            CarToControl.CarBody.position.z);
                    }
                }

            }
            else if (CarToControl.CarBody.position.x <= -8 + (CarToControl.Extents.x / 2) && CarToControl.lean < 0)
            {
                barrierMult = 0.7f;
                carSpeed = 0;
                CarToControl.lean = 0;
                RotateCarBody(CarToControl.lean, 100);

                // Play the sound if we havent moved yet
                if (prevCarPos.x > -8 + (CarToControl.Extents.x / 2))
                {
                    GameAudioController.PlaySound(GameAudioController.Instance.CarBump);
                    FollowCam.Shake();
                }
                if (CarToControl is PlayerCar)
                {
                    // Make sure the player isnt off
                    if (CarToControl.CarBody.position.x <= -8 + (CarToControl.Extents.x / 2))
                    {
                        // if we are off the side, move us back onto the track
                        CarToControl.CarBody.position = new Vector3(-8 + (CarToControl.Extents.x / 2), CarToControl.CarBody.position.y,
                            CarToControl.CarBody.position.z);
                    }
                }
            }
            else
            {
                // After leaving the barrier, speed recovers toward full, about 0.7 x deltaTime of
                // the gap each frame.
                barrierMult = Mathf.Lerp(barrierMult, 1, Time.deltaTime * 0.7f);
            }

            // Update previous car positions.
            prevPrevCarPos = prevCarPos;
            // Recorded before the move, so on the next frame prevCarPos is this frame's starting
            // position. The barrier sound checks depend on that.
            prevCarPos = CarToControl.CarBody.position;
            // Speeds are per-frame values tuned for 60 fps. Multiplying by deltaTime x 60 keeps
            // distance per second the same at 30 fps, where each frame moves twice as far.
            CarToControl.CarBody.Translate(new Vector3(carSpeed, 0, CarToControl.ForwardSpeed + NOSSpeed) * CarToControl.crashMod * barrierMult
                * (Time.deltaTime * 60));
        }
    }
    #endregion

    #region LEANING AND STEERING

    /// <summary>
    /// The overriden method that calls the base method, is only used in player car controller
    /// </summary>
    /// <param name="lean"></param>
    private void RotateCarBody(float lean)
    {
        // A speed modifier of 1 is the normal ease rate. Barrier hits pass 100 and lane changes
        // pass 1.4.
        RotateCarBody(lean, 1);
    }


    /// <summary>
    /// Rotates the entire bodies rotation for the spin effect when the car has a crash. As we are moving the body transform forwards
    /// we can just rotate the body transform. This is to offset the movement of the car caused by being forced into a different direction
    /// and to also give the crashing vehicles effect.
    /// </summary>
    public virtual void RotateCarBody(float lean, float SpeedMod)
    {
        // we only do it for the cars that have the body for rotation on them
        if (CarToControl.CarBodyForRotation != null)
        {
            // Change the number for each change in direction ie -1 when going left if we need -lean etc.

            float rotateAmount = -CarToControl.MaxSpinAngle * -lean;
            // Rotate around the car.
            CarToControl.CarBodyForRotation.localRotation = Quaternion.Lerp(CarToControl.CarBodyForRotation.localRotation,
                Quaternion.Euler(new Vector3(0, rotateAmount, 0)), Time.deltaTime * CarToControl.Handling * 10 * SpeedMod);
        }
    }

    #endregion
    #region CAR LIGHTS

    /// <summary>
    /// Turns the brake lights on
    /// </summary>
    protected void BreakLights()
    {
        if (CarToControl.BreakLightsOn != null)
        {
            CarToControl.BreakLightsOn.SetActive(true);
        }
    }

    /// <summary>
    /// Turns the brake lights off
    /// </summary>
    protected void UnBreak()
    {
        // Brake lights stay on throughout a collision even when speeds match.
        if (CarToControl.BreakLightsOn != null && !CarToControl.Hitting)
        {
            CarToControl.BreakLightsOn.SetActive(false);
        }
    }

    /// <summary>
    /// Flashes the hazards
    /// </summary>
    private void FlashHazards()
    {
        if (!CarCrashed)
        {
            if (CarToControl.LeftIndicator != null && CarToControl.RightIndicator != null)
            {
                // Toggles every 0.3 seconds. Both sides take the left indicator's state, so they
                // always blink together.
                if (Time.time - hazardTime > TIME_BETWEEN_HAZARD_BLINK)
                {
                    hazardTime = Time.time;
                    bool set = !CarToControl.LeftIndicator.activeInHierarchy;
                    CarToControl.LeftIndicator.SetActive(set);
                    CarToControl.RightIndicator.SetActive(set);
                }
            }
        }
    }

    /// <summary>
    /// Flashes an indicator for lane changing
    /// </summary>
    /// <param name="isLeft"></param>
    private void FlashIndicator(bool isLeft)
    {
        if (!CarCrashed)
        {
            if (CarToControl.LeftIndicator != null && CarToControl.RightIndicator != null)
            {
                // Each side toggles on its own timer step every 0.2 seconds. Only the requested
                // side changes.
                if (Time.time - indicatorTime > TIME_BETWEEN_INDICATOR_BLINK)
                {
                    indicatorTime = Time.time;
                    if (isLeft)
                    {
                        CarToControl.LeftIndicator.SetActive(!CarToControl.LeftIndicator.activeInHierarchy);
                    }
                    else
                    {
                        CarToControl.RightIndicator.SetActive(!CarToControl.RightIndicator.activeInHierarchy);
                    }
                }
            }
        }
    }
    #endregion

    #region LANE CHANGING

    /// <summary>
    /// Fires rays toward the lane on the given side from the car's rear, middle and front.
    /// True when none hits, so the lane is free to move into.
    /// </summary>
    /// <param name="isLeft">Check the lane to the left?</param>
    private bool ChangeLaneRayCast(bool isLeft)
    {
        Vector3 side = isLeft ? -CarToControl.CarBody.right : CarToControl.CarBody.right;
        for (int i = -1; i <= 1; i++)
        {
            Vector3 origin = CarToControl.CarBody.position + Vector3.up * 0.3f
                + CarToControl.ForwardVector * (i * CarToControl.Extents.z / 2);
            if (Physics.Raycast(origin, side, GameConstants.LANE_SPACING + distanceToSideSwipe))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary> 
    /// Check to see if we should change lanes by fireing off a raycast to the left and right
    /// </summary> 
    private void CheckForLaneChange()
    {
        // A pending decision is dropped while a lane change is already running, so two moves never
        // overlap.
        if (CarToControl.IsChangingLane)
        {
            CarToControl.ShouldChangeLane = false;
        }
        if (CarToControl.ShouldChangeLane)
        {
            // Consumed at once. A failed side check below does not retry, because checkedLane in
            // Car blocks another roll this lap.
            CarToControl.ShouldChangeLane = false;
            // Randomly pick weather we check the left or the right first
            int randomCheckLane = UnityEngine.Random.Range(0, 2);

            // Check if we can change Lane
            if (ChangeLaneRayCast(randomCheckLane == 0))
            {
                // Two-lane mode pairs lanes 0-1 and 2-3. Left is only allowed from 1 or 3 and
                // right only from 0 or 2, so a car never crosses from one pair to the other.
                if (GameManager.Instance.TwoLaneMode)
                {
                    if (randomCheckLane == 0)
                    {
                        if (CarToControl.CurrentLane == 1 || CarToControl.CurrentLane == 3)
                        {
                            StartCoroutine(IndicateAndMove(randomCheckLane == 0));
                            // CurrentLane changes as soon as the move starts, before the car has
                            // moved; an abort or a move back restores it.
                            CarToControl.CurrentLane -= 1;
                            // Change lane to left           
                        }
                    }
                    if (randomCheckLane == 1)
                    {
                        if (CarToControl.CurrentLane == 2 || CarToControl.CurrentLane == 0)
                        {
                            StartCoroutine(IndicateAndMove(randomCheckLane == 0));
                            CarToControl.CurrentLane += 1;
                            // Change lane to right                    
                        }
                    }
                }
                else
                {
                    if (!GameManager.Instance.TwoLaneMode)
                    {
                        if (randomCheckLane == 0 && CarToControl.CurrentLane > 0)
                        {
                            StartCoroutine(IndicateAndMove(randomCheckLane == 0));
                            CarToControl.CurrentLane -= 1;
                            // Change lane to left           
                        }
                        else if (randomCheckLane == 1 && CarToControl.CurrentLane < GameConstants.NUMBER_OF_LANES - 1)
                        {
                            StartCoroutine(IndicateAndMove(randomCheckLane == 0));
                            CarToControl.CurrentLane += 1;
                            // Change lane to right                    
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called by the right and left methods for lane changing
    /// handles moving the car left to right smoothly
    /// </summary>
    /// <param name="isLeft">Move to the left?</param>
    /// <returns>Enumerator values for an IEnumerator</returns>
    private IEnumerator IndicateAndMove(bool isLeft)
    {
        // This blocks new lane-change decisions until the coroutine finishes or ends early.
        CarToControl.IsChangingLane = true;
        float time = 0.0f;
        float distanceMoved = 0;
        float distancePerFrame = 0;
        float finalDistancePerFrame = 1;
        float initCarX = CarToControl.CarBody.position.x;
        float moveMod = 0;
        if (isLeft)
        {
            moveMod = -1;
        }
        else
        {
            moveMod = 1;
        }

        bool isMovingBack = false;
        bool laneRay = true;
        // Runs for up to 20 seconds. Finishing the move sets time to 20 to leave the loop. A crash
        // also ends it.
        while (time < 20 && !CarCrashed)
        {
            while (InGameSettingsMenu.Paused)
            {
                yield return new WaitForEndOfFrame();
            }
            // Flash indicators
            if (CarToControl.CarBody.localRotation.eulerAngles.y > 90)
            {
                // Past 90 degrees the body faces backwards, so the side that flashes is swapped to
                // match what the viewer sees.
                FlashIndicator(!isLeft);
            }
            else
            {
                FlashIndicator(isLeft);
            }
            // Increment time
            time += Time.deltaTime;

            // Check to see if another car has moved into the lane
            if (laneRay)
            {
                // Update lane checking variable
                laneRay = ChangeLaneRayCast(isLeft);

                // The car is still checking if another car has moved in.
                if (!laneRay)
                {
                    // We are the start of the movement
                    // Just abort and jump out of the lane check
                    if (time <= 0.5f)
                    {
                        // Force a quick escape of the method
                        time = 4f;
                        // An abort within the first 0.5 seconds, before any sideways motion
                        // starts, leaves the car in place, back in its old lane. Its indicators
                        // and the lane-change flag are cleared here because the cleanup after the
                        // loop is skipped.
                        CarToControl.CurrentLane -= (int)moveMod;
                        if (CarToControl.LeftIndicator != null && CarToControl.RightIndicator != null)
                        {
                            // just turn them both off and they will turn back and forth accordingly next frame
                            CarToControl.RightIndicator.SetActive(false);
                            CarToControl.LeftIndicator.SetActive(false);
                        }
                        CarToControl.IsChangingLane = false;
                        yield break;
                    }
                    // Ahways do the progress back part so as not to cause micro jumps
                    else if (time <= 1.5f)
                    {
                        // Reverses direction. The remaining distance becomes what was already
                        // covered. For example, after 1.5 units it is set to 2.5, so 1.5 more
                        // units return the car to its start.
                        isMovingBack = true;
                        moveMod *= -1;
                        CarToControl.CurrentLane += (int)moveMod;
                        distanceMoved = GameConstants.LANE_SPACING - distanceMoved;
                        if (CarToControl.CarBody.localRotation.eulerAngles.y > 90)
                        {
                            FlashIndicator(isLeft);
                        }
                        else
                        {
                            FlashIndicator(!isLeft);
                        }
                    }
                }

            }

            // Wait 0.5 seconds for the player to respond i.e move back or keep going
            if (time >= 0.5f)
            {
                // Sideways speed eases toward 1 unit per second at 3 x deltaTime, so it starts
                // slowly and levels off.
                distancePerFrame = Mathf.Lerp(distancePerFrame, finalDistancePerFrame, Time.deltaTime * 3);
                // Increase car position
                CarToControl.CarBody.Translate(CarToControl.CarBody.right * distancePerFrame * Time.deltaTime * moveMod);

                // Update car lean if we have not already.
                if (CarToControl.CarBody.localRotation.eulerAngles.y > 90)
                {
                    // The lean scales with the current speed fraction, so it grows as the car
                    // gathers sideways speed.
                    RotateCarBody(0.5f * -moveMod * (distancePerFrame / finalDistancePerFrame), 1.4f);
                }
                else
                {
                    RotateCarBody(0.5f * moveMod * (distancePerFrame / finalDistancePerFrame), 1.4f);
                }

                // Update distance moved
                distanceMoved += distancePerFrame * Time.deltaTime;

                // if we have moved into the other lane already, stop lerping so they are locked
                // in their lane
                if (distanceMoved >= GameConstants.LANE_SPACING)
                {
                    // Break the loop back out to our lane check, free to indicate now.
                    time = 20f;
                    // Make sure we are set exactly in the middle of our lane.
                    if (!isMovingBack)
                    {
                        // Snaps to exactly one lane width from the start, removing per-frame
                        // rounding drift.
                        CarToControl.CarBody.position = new Vector3(initCarX + (GameConstants.LANE_SPACING * moveMod), CarToControl.CarBody.position.y,
                            CarToControl.CarBody.position.z);
                    }
                    else
                    {
                        // A reversed move snaps back to the exact starting X.
                        CarToControl.CarBody.position = new Vector3(initCarX, CarToControl.CarBody.position.y,
                            CarToControl.CarBody.position.z);
                    }
                }
            }

            // Wait for the end of the frame
            yield return new WaitForEndOfFrame();
        }
        // Whatever blink state the indicators were in, the move always ends with them off.
        if (CarToControl.LeftIndicator != null && CarToControl.RightIndicator != null)
        {
            CarToControl.RightIndicator.SetActive(false);
            CarToControl.LeftIndicator.SetActive(false);
        }
        CarToControl.IsChangingLane = false;
    }
    #endregion

    #region CAR APPEAL

    /// <summary>
    /// Spins the wheels of the car
    /// makes them look cooler
    /// </summary>
    private void SpinWheels()
    {
        // There is 4 wheels, find relative direction vector who their back wheels are, then their back wheels are going the same direction
        Vector3 direction = new Vector3(50 * CarToControl.ForwardSpeed * Time.deltaTime * 60, 0, 0);
        // Wheels at indices 0 and 2 turn one way and 1 and 3 the other. The array order must match
        // that split.
        for (int i = 0; i < CarToControl.Wheels.Length; ++i)
        {
            if (i == 0 || i == 2)
            {
                CarToControl.Wheels[i].Rotate(direction);
            }
            else
            {
                CarToControl.Wheels[i].Rotate(-direction);
            }
        }
    }
    #endregion
}
