using UnityEngine;

/// <summary>
/// Spins this object about the world up axis at 100 degrees per second.
/// </summary>
public class RotateAround : MonoBehaviour
{
	private Transform thisTransform;
	
	void Awake()
	{
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		thisTransform.Rotate(Vector3.up, 100f * Time.deltaTime);
	}
}
