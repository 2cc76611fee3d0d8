using UnityEngine;

// ORIGINAL:
// Attached to Bonus.
// Moves bonus along the Y axis, destroying object if it is out of visual range.
// ADDED:
// Rotates bonus around the vertical axis depending on Y axis value
// of mobile device's accelerometer or steering acceleration key.
public class BonusMove : MonoBehaviour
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
		if(paused)
		{
			return;
		}
		
		// Both pivots lie on the world Y axis, so either branch orbits the bonus around one
		// vertical line, moving its position as well as its facing.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			thisTransform.RotateAround(Vector3.up, Vector3.up, -GameValues.accelerationDegree * Input.acceleration.y * Time.deltaTime);
		}
		else
		{
			// Positive and negative rotation of the object
			thisTransform.RotateAround(Vector3.down, Vector3.up, GameValues.keyDegree * Input.GetAxis("Horizontal") * Time.deltaTime);
		}

		// World space keeps the fall straight down despite the spin.
		thisTransform.Translate(0.0f, -GameValues.slidingSpeed * Time.deltaTime, 0.0f, Space.World);
		
		if(thisTransform.position.y < -8.0f)
		{
			Object.DestroyObject(thisTransform.gameObject);
		}
	}
}
