using UnityEngine;

public class Initialize : MonoBehaviour
{	
    public Transform playerCube;
    public GameObject[] spaceShipPrefabs; // spaceShipPrefabs[RotateNSelect.selectedVehicle]
    public GameObject buttons;

    void Start()
    {
	// never dim the screen
	Screen.sleepTimeout = SleepTimeout.NeverSleep;		
	
	// hide buttons
	for (int i = buttons.transform.GetChildCount()-1; i>=0; i--)
	{
	    // Buttons are hidden only by their renderer. KeyHandler ignores hits on hidden renderers,
	    // so this also disables them.
	    Transform t = buttons.transform.GetChild(i);
	    t.renderer.enabled = false;
	}
	
	// instantiate selected vehicle and link the prefab to PlayerCube in the first scene
        GameObject g = (GameObject)Instantiate(spaceShipPrefabs[RotateNSelect.selectedVehicle]);
	// The placeholder is replaced so that lookups by the name "PlayerCube" or the tag "Player"
	// find the chosen vehicle.
	DestroyObject(playerCube.gameObject);
	g.name = "PlayerCube";
	g.tag = "Player";
	playerCube = g.transform;
    }
    
    void OnPauseGame()
    {
	// GameValues.gameOver is set before the pause broadcast on game over, so Resume stays hidden
	// then.
	for (int i=0; i<buttons.transform.GetChildCount(); i++)
	{
	    Transform t = buttons.transform.GetChild(i);
	    // do not resume game if game over
	    if (GameValues.gameOver && t.name.Equals("ResumeButton")) continue;
	    // do not show Quit Button if the target is iOS
	    if ((Application.platform == RuntimePlatform.IPhonePlayer) && (t.name.Equals("QuitButton"))) continue;
	    t.renderer.enabled = true;
	}	
    }
    
    void OnResumeGame()
    {
		// Resuming hides every button, including those skipped on show.
		for (int i = buttons.transform.GetChildCount() - 1; i >= 0; i--) {
			Transform t = buttons.transform.GetChild(i);
			t.renderer.enabled = false;
		}	
    }
}
