/*
 * Orbits a model by dragging the mouse. Horizontal movement turns YRotObject about its Y axis, and
 * vertical movement tilts XRotObject about its X axis within limits. Input changes only the stored
 * target angles. Update then eases both objects' local rotations toward those targets each frame,
 * so motion trails the pointer. Start, OnEnable and Reset all put both objects and both targets
 * back at the serialized start angles. With UsesBoxCollider set, input arrives through
 * OnMouseDrag, which Unity sends only while this object's collider is dragged. Otherwise Update
 * reads the held left button directly.
 */
using UnityEngine;

public class DragRotate : MonoBehaviour {

	/// <summary>
	/// Yaw and pitch are accumulated in degrees. Yaw is never wrapped; Quaternion.Euler handles any
	/// size.
	/// </summary>
	float yDeg = 0.0f;
	float xDeg = 0.0f;
	public GameObject YRotObject = null;
	public GameObject XRotObject = null;
	int speed = 7;
	float lerpSpeed = 1.5f;
	Quaternion toRotation = Quaternion.identity;
	Quaternion toRotationX = Quaternion.identity;

	public bool UsesBoxCollider = true;
	public float MaxXRotation = 10f;
	public float MinXRotation = -100f;
	[SerializeField] private float startXRot = -22.05f;
	[SerializeField] private float startYRot = 120.75f;
	// Use this for initialization
	void Start () {
		YRotObject.transform.localRotation = Quaternion.Euler (new Vector3 (0f, startYRot, 0f));
		XRotObject.transform.localRotation = Quaternion.Euler (new Vector3 (startXRot, 0f, 0f));
		toRotation = Quaternion.Euler (new Vector3 (0f, startYRot, 0f));
		toRotationX = Quaternion.Euler (new Vector3 (startXRot, 0f, 0f));
		yDeg = startYRot;
		xDeg = startXRot;
	}
		

    /// <summary>
    /// Unity also calls a method with this name in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        YRotObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, startYRot, 0f));
        XRotObject.transform.localRotation = Quaternion.Euler(new Vector3(startXRot, 0f, 0f));
        toRotation = Quaternion.Euler(new Vector3(0f, startYRot, 0f));
        toRotationX = Quaternion.Euler(new Vector3(startXRot, 0f, 0f));
        yDeg = startYRot;
        xDeg = startXRot;
    }

    void OnEnable()
	{
		// Only YRotObject is checked here; XRotObject must be assigned whenever YRotObject is.
		if(YRotObject != null){
			YRotObject.transform.localRotation = Quaternion.Euler (new Vector3 (0f, startYRot, 0f));
			XRotObject.transform.localRotation = Quaternion.Euler (new Vector3 (startXRot, 0f, 0f));
			toRotation = Quaternion.Euler (new Vector3 (0f, startYRot, 0f));
			toRotationX = Quaternion.Euler (new Vector3 (startXRot, 0f, 0f));
			yDeg = startYRot;
			xDeg = startXRot;
		}
	}

	void OnMouseDrag()
	{
		
		float x = Input.GetAxis ("Mouse X");
		// Each axis is capped at 0.7 either way, keeping its sign. For example, x = 1.2 becomes
		// 0.7, so yDeg drops by 0.7 * 7 = 4.9 degrees.
		if (Mathf.Abs (x) > 0.7f)
			x = x / Mathf.Abs (x) * 0.7f;
		float y = Input.GetAxis ("Mouse Y");
		if (Mathf.Abs (y) > 0.7f)
			y = y / Mathf.Abs (y) * 0.7f;
		yDeg -= x * speed;
		xDeg += y * speed;
		// Pitch is held between MinXRotation and MaxXRotation, by default -100 to 10 degrees.
		if (xDeg > MaxXRotation)
			xDeg = MaxXRotation;
		if (xDeg < MinXRotation)
			xDeg = MinXRotation;
		toRotation = Quaternion.Euler (0, yDeg, 0);
		toRotationX = Quaternion.Euler (xDeg, 0, 0);
	}
		
	// Update is called once per frame
	void Update () {
		// This path reads the raw axes without the 0.7 cap used in OnMouseDrag.
		if (!UsesBoxCollider && Input.GetMouseButton (0)) {
			yDeg -= Input.GetAxis ("Mouse X") * speed;
			xDeg += Input.GetAxis ("Mouse Y") * speed;
			if (xDeg > MaxXRotation)
				xDeg = MaxXRotation;
			if (xDeg < MinXRotation)
				xDeg = MinXRotation;
			toRotation = Quaternion.Euler (0, yDeg, 0);
			toRotationX = Quaternion.Euler (xDeg, 0, 0);
		}
		// The lerp factor is deltaTime * 1.5. At 60 fps that is about 0.025, so each frame closes
		// about 2.5% of the remaining angle.
		YRotObject.transform.localRotation = Quaternion.Lerp (YRotObject.transform.localRotation, toRotation, Time.deltaTime * lerpSpeed);
		XRotObject.transform.localRotation = Quaternion.Lerp (XRotObject.transform.localRotation, toRotationX, Time.deltaTime * lerpSpeed);
	}
}
