/*
 * Mouse look is split over two components, one per axis. In Update each component turns mouse
 * motion into a target yaw or pitch in a shared static vector. In LateUpdate it eases its
 * transform toward that target. Setting the static canLookAround to false stops both the reading
 * and the easing, but the keypad sensitivity keys still work.
 */
using UnityEngine;
 
public class MouseLook : MonoBehaviour 
{

	public static bool canLookAround = true;

	public enum RotationAxes {MouseX, MouseY}
 
	public RotationAxes axes = RotationAxes.MouseX;

	public float sensitivityX = 15f;
    public float sensitivityY = 15f;

    public float minimumX = -360f;
    public float maximumX = 360f;

	public float minimumY = -60f;
	public float maximumY = 60f;

	public float smoothSpeed;

    float rotationY = 0f;
	
	/// <summary>
	/// This is static, so every instance shares it. The MouseX instance writes y, the MouseY
	/// instance writes x, and each Start sets only its own angle.
	/// </summary>
	static Vector3 targetEuler;
	
	void Start ()
	{
		if (axes == RotationAxes.MouseX) { targetEuler.y = transform.localEulerAngles.y; }
		else { targetEuler.x = transform.localEulerAngles.x; }
	}

    void Update()
	{	

		if (Input.GetKeyDown (KeyCode.KeypadPlus)) 
		{
			sensitivityX++;
			sensitivityY++;
		}
		if (Input.GetKeyDown (KeyCode.KeypadMinus)) 
		{
			sensitivityX--;
			sensitivityY--;
		}

		if (!canLookAround) {return;}

		if (axes == RotationAxes.MouseX)
		{
			targetEuler.y += Input.GetAxis ("Mouse X") * sensitivityX;
		}
		else
		{
			// Pitch builds up in a per-instance field and is clamped, so with the defaults it
			// stays between -60 and 60 degrees; it is negated so that moving the mouse up gives a
			// negative X angle.
			rotationY += Input.GetAxis ("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			targetEuler.x = -rotationY;
		}
    }

	void LateUpdate ()
	{
		if (!canLookAround) {return;}

		if (axes == RotationAxes.MouseY)
		{
			// The blend factor is smoothSpeed times frame time, so a smoothSpeed of 0 never moves
			// the transform; LerpAngle takes the short way across the 0/360 wrap.
			transform.localEulerAngles = LerpVectorAngle (transform.localEulerAngles, new Vector3(targetEuler.x, transform.localEulerAngles.y, 0), smoothSpeed * Time.deltaTime); 
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.localEulerAngles = LerpVectorAngle (transform.localEulerAngles, new Vector3(transform.localEulerAngles.x, targetEuler.y, 0), smoothSpeed * Time.deltaTime); 
		}
	}

	static Vector3 LerpVectorAngle (Vector3 a, Vector3 b, float t)
	{
		return new Vector3 (Mathf.LerpAngle (a.x, b.x, t), Mathf.LerpAngle (a.y, b.y, t), Mathf.LerpAngle (a.z, b.z, t));
	}
}
