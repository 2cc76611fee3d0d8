/*
 * Shows a row of vehicles one at a time and lets the player step through them, slowly spinning the
 * one on display. Each frame, Update reads Escape, then mouse or touch input, then turns the
 * current vehicle. A tap raycasts into the scene, shakes the object it hits, and only when that
 * shake ends does OnTweenEnded act on the object's name. The choice lives in the static
 * selectedVehicle, which outlasts scene loads.
 */
using UnityEngine;

public class RotateNSelect : MonoBehaviour {
	public static int selectedVehicle = 0;
	public GameObject[] vehicles;
	public AudioClip buttonClickSound;
	public GUITexture loadingTexture;

	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		loadingTexture.enabled = false;
		for(int i=0; i < vehicles.Length; i++) {
			// Only the vehicle at selectedVehicle starts visible.
			vehicles[i].renderer.enabled = (i == selectedVehicle);	
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		checkKeys();
		checkTouch();
		
		// Turns the shown vehicle about its local up axis by one unit of deltaTime per frame.
		vehicles[selectedVehicle].transform.RotateAroundLocal(Vector3.up, -1f * Time.deltaTime);
	}
	
	void checkKeys() {
		if(Input.GetKeyDown(KeyCode.Escape)) { 
			if(GameValues.soundEnabled && buttonClickSound != null) {
				audio.PlayOneShot(buttonClickSound);	
			}
			// Escape leaves this screen for scene 0.
			Application.LoadLevel(0);
		}
	}
	
	void changeVehicle(bool next) {
		// The old vehicle's rotation is copied onto the new one, so switching keeps the same
		// facing.
		Quaternion vehicleRotation = vehicles[selectedVehicle].transform.rotation;
		vehicles[selectedVehicle].renderer.enabled = false;
		if(next) {
			// Wraps forward: with 3 vehicles, index 2 becomes 3 % 3 = 0.
			selectedVehicle = ++selectedVehicle % vehicles.Length;
		} else {
			// Wraps backward: with 3 vehicles, index 0 becomes -1, then -1 + 3 = 2.
			selectedVehicle = (--selectedVehicle < 0)?selectedVehicle + vehicles.Length:selectedVehicle; 
		}
		vehicles[selectedVehicle].transform.rotation = vehicleRotation;
		vehicles[selectedVehicle].renderer.enabled = true;
	}
	
	//=====================================================================================
	
	void checkTouch() {
		
		if(Application.isEditor) {
			// Check mouse
			if (Input.GetMouseButtonDown(0)) {
				OnTouchBegan(0,Input.mousePosition);
			} else if(Input.GetMouseButtonUp(0)) {
				OnTouchEnded(0);
			} else {
				OnTouchMoved(0,Input.mousePosition);	
			}			
		} else {
			// Check touches
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);
				if(touch.phase == TouchPhase.Began) {
					OnTouchBegan(touch.fingerId,touch.position);
				} else if (touch.phase == TouchPhase.Moved ) {
					OnTouchMoved(touch.fingerId,touch.position);
				} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled ) {
					OnTouchEnded(touch.fingerId);
				}
			}
		}
		
	}
	
	void OnTouchBegan(int fingerId, Vector2 pos) {
		
		// Shake
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {	
			if(GameValues.soundEnabled && buttonClickSound != null) {
				audio.PlayOneShot(buttonClickSound);	
			}
			string objName = hit.rigidbody.gameObject.name;
			// The 0.3 s shake calls OnTweenEnded on this object with the hit object's name.
			iTween.ShakePosition(hit.rigidbody.gameObject,iTween.Hash("x",0.1f,"y",0.1f,"z",0.1f,"time",0.3f,"loopType", iTween.LoopType.none, "onComplete", "OnTweenEnded", "onCompleteTarget", gameObject, "onCompleteParams", objName));
		}
	}
	
	void OnTouchEnded(int fingerId) {
		
	}
	
	void OnTouchMoved(int fingerId, Vector2 pos) {
		
	}	
	
	void OnTweenEnded(string name) {
		switch(name) {
		case "LeftButton":
			changeVehicle(false);
			break;
		
		case "OkButton":
			RenderSettings.ambientLight = Color.black;
			loadingTexture.enabled = true;
			// Scene 1 loads with the choice kept in selectedVehicle.
			Application.LoadLevel(1);
			break;
		
		case "RightButton":
			changeVehicle(true);
			break;
		}
	}
	
}
