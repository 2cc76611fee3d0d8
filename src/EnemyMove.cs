using UnityEngine;

// ORIGINAL:
// Attached to Enemy.
// Moves object along the positive axis X of his local space,
// destroying object if it is out of sight area.
// ADDED:
// Rotates enemy around the vertical axis depending on Y axis value
// of mobile device's accelerometer or steering acceleration key.
public class EnemyMove : MonoBehaviour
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
		
		// Turning scales with frame time. At 0.02 s per frame and full key input, the turn is
		// keyDegree times 0.02 degrees.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			thisTransform.RotateAround(Vector3.up, Vector3.up, -GameValues.accelerationDegree * Input.acceleration.y * Time.deltaTime);
		}
		else
		{
			// Positive and negative rotation of the object
			thisTransform.RotateAround(Vector3.down, Vector3.up, GameValues.keyDegree * Input.GetAxis("Horizontal") * Time.deltaTime);
		}

		// Local X turns with the rotation, so the enemy's path bends as the player steers. Only
		// its world height decides removal below -8.
		thisTransform.Translate(GameValues.slidingSpeed * Time.deltaTime, 0.0f, 0.0f);

		if(transform.position.y < -8.0f)
		{
			Object.DestroyObject(thisTransform.gameObject);
		}
	}
}
