/*
 * Handles the pause menu. Menu or Escape plays a click and broadcasts OnPauseGame, and a tap or
 * click that ray-hits a visible button shakes it for 0.3 seconds with iTween. When the shake
 * completes, iTween calls OnTweenEnded on this object with the button's name, which resumes,
 * reloads a scene or quits. In the editor the left mouse button stands in for finger 0.
 */
using UnityEngine;

public class KeyHandler : MonoBehaviour
{
    public AudioClip buttonClickSound;
    public GUITexture loadingTexture;

    void BroadcastPauseGame()
    {
        // Every GameObject gets the message, and DontRequireReceiver skips objects without a
        // handler; the spawners, PlayerMove and Initialize all react.
        GameObject[] go = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach(GameObject g in go)
	    g.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
    }

    void BroadcastResumeGame()
    {
        GameObject[] go = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach(GameObject g in go)
	    g.SendMessage("OnResumeGame", SendMessageOptions.DontRequireReceiver);
    }

    void OnApplicationPause() // pause the game after system dialogs
    {
	BroadcastPauseGame();
    }

    void Start()
    {
	// Stays hidden until a restart or main menu button starts a level load.
	loadingTexture.enabled = false;
    }

    void Update()
    {
        CheckKeys();
        CheckTouch();
    }

    void CheckKeys()
    {
	if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Escape))
	{
	    if (GameValues.soundEnabled && buttonClickSound != null) 
		audio.PlayOneShot(buttonClickSound);
	    BroadcastPauseGame();
	}
    }

    void CheckTouch()
    {
	if (Application.isEditor)
	{
		if (Input.GetMouseButtonDown(0))
		{
			OnTouchBegan(0, Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			OnTouchEnded(0);
		}
		else
		{
			// Runs on every frame without a press or release edge, even while the button is up.
			OnTouchMoved(0, Input.mousePosition);
		}
	}
	else
	{
		// The touch count is taken once before the loop.
		for (int count = Input.touchCount, i = 0; i < count; ++i) 
		{
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began) 
			{
				OnTouchBegan(touch.fingerId, touch.position);
			}
			else if (touch.phase == TouchPhase.Moved) 
			{
				OnTouchMoved(touch.fingerId, touch.position);
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) 
			{
				OnTouchEnded(touch.fingerId);
			}
	    	} 
	}
    }

    void OnTouchBegan(int fingerId, Vector2 pos)
    {
    	RaycastHit hit;
    	Ray ray = Camera.main.ScreenPointToRay(pos);
    	if (Physics.Raycast(ray, out hit))
	{
	    // The action is chosen from the object owning the hit Rigidbody, so each button needs one.
	    GameObject go = hit.rigidbody.gameObject;
	    // Button colliders stay active while hidden, so this check keeps taps during play from
	    // firing menu actions.
	    if (!go.renderer.enabled) return;
	    if (GameValues.soundEnabled && buttonClickSound != null) 
		audio.PlayOneShot(buttonClickSound);
	    string objName = go.name; //passing the gameObject name to avoid interrors
		// start the shake effect with 0.3 secs duration
    	    iTween.ShakePosition(hit.rigidbody.gameObject, 
				     iTween.Hash("x", 0.1f, 
						 "y", 0.1f, 
						 "z", 0.1f, 
						 "time", 0.3f, 
						 "loopType", iTween.LoopType.none,
						 "onComplete", "OnTweenEnded",
						 "onCompleteTarget", gameObject,
						 "onCompleteParams", objName
						 )
				     );
	}
    }

    void OnTouchEnded(int fingerId)
    {
    }

    void OnTouchMoved(int fingerId, Vector2 pos)
    {
    }

    void OnTweenEnded(string name)
    {
	// tween ended
	// switch statement to determine which pressed on
 	switch (name) 
	{
	    case "ResumeButton" : 
		// Initialize hides the buttons again when it receives OnResumeGame.
		BroadcastResumeGame();
		break;
		
	    case "RestartButton" : // restart the game, ambient light off, load level
		RenderSettings.ambientLight = Color.black;
		// Shows the loading texture that Start hid, just before scene 1 is loaded.
		loadingTexture.enabled = true;
		Application.LoadLevel(1);
		break;
		
                case "MainMenuButton" : // return to mainmenu, ambient light off, load level
	    	RenderSettings.ambientLight = Color.black;
	    	loadingTexture.enabled = true;
	    	Application.LoadLevel(0);
	    	break;
	    case "QuitButton" : // quit game
		Application.Quit();
		break;
	}
    }
}
