using UnityEngine;

// ORIGINAL:
// Attached to Life Pack.
// Moves life pack along the Y axis, destroying object if it is out of visual range.
// ADDED:
// Rotates life pack around the vertical axis depending on Y axis value
// of mobile device's accelerometer or steering acceleration key.
public class LifeMove : MonoBehaviour
{
	private bool paused;
	private Transform thisTransform;
	
	
	void OnPauseGame()
	{
		paused = true;
	}
	
	
	void OnResumeGame()
	{
		paused = false;
	}

	void Awake()
	{
		thisTransform = transform;
	}
	
	void Update ()
	{
		// Returning early freezes both rotation and falling until OnResumeGame clears the flag.
		if(paused)
		{
			return;
		}
		
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			thisTransform.RotateAround(Vector3.up, Vector3.up, -GameValues.accelerationDegree * Input.acceleration.y * Time.deltaTime);
		}
		else
		{
			// Positive and negative rotation of the object
			thisTransform.RotateAround(Vector3.down, Vector3.up, GameValues.keyDegree * Input.GetAxis("Horizontal") * Time.deltaTime);
		}

		// Moves along local negative Y, so the direction follows the object's own orientation.
		// Removal happens once world height drops below -8.
		thisTransform.Translate(0.0f, -GameValues.slidingSpeed * Time.deltaTime, 0.0f);
		
		if(thisTransform.position.y < -8.0f)
		{
			Object.DestroyObject(thisTransform.gameObject);
		}
	}
}
