/*
 * Drives the player's run. On each unpaused frame, Update raises the shared slidingSpeed, adds to
 * the score, eases the ship's yaw toward 90 degrees and the camera pitch, camera height and shield
 * height toward their targets, steers from tilt or the horizontal axis, then reads touches. Each
 * press adds 4 to slidingSpeed and sets boosted targets, and each release undoes that. Trigger
 * contacts count coins, start a 5-second shield on Life pickups and cost a life on Enemy hits; the
 * third hit runs GameOver, which hides the ship, pauses everything and saves scores.
 */
using UnityEngine;
using System.Collections;

public class PlayerMove : MonoBehaviour
{
    public AudioClip soundCollectCoin;
    public AudioClip soundHitEnemy;
    public AudioClip soundCollectLife;
    public AudioClip soundLowSpeed;
    public AudioClip soundHighSpeed;
    public AudioClip soundExplosion;	
	
    public bool hit;
    public bool blinking;
    /// <summary>
    /// Awake fills this from the objects GUIIconLife1 to GUIIconLife3, so the array needs at least
    /// three slots.
    /// </summary>
    public GUITexture[] lives;
	
    /// <summary>
    /// These velocities are carried between frames by the SmoothDamp calls in Update and must
    /// persist for the easing to work.
    /// </summary>
    private float shipYVelocity;
    private float camXAngleVelocity;
    private float camYVelocity;
    private float shieldYVelocity;
    private bool paused;
    private int touches; // fingers whose boost is on

    /// <summary>
    /// Easing targets are -20, -7 and -7.1 at rest, and -40, -8 and -7.4 while boosted.
    /// </summary>
    private float camDestAngle = -20f;
    private float camDestPos = -7f;
    private float shieldDestPos = -7.1f;
    
    private int lifeCount;
    
    /// <summary>
    /// Coins collected this run, added to the stored coins total in GameOver.
    /// </summary>
    private int bonus;
    private float score;	
    private GUIText scoreText, bonusText, bestScoreText, lastScoreText;
    private GUITexture bestScoreTexture, lastScoreTexture, scoreBackgroundTexture;
    private Transform thisTransform;
    private Transform shieldTransform;

    void OnPauseGame() {
        paused = true;
    }
	
    /// <summary>
    /// For example, if two boosts were held at pause and one finger is still down at resume,
    /// OnTouchEnded runs once and slidingSpeed drops by 4.
    /// </summary>
    void OnResumeGame() {
        paused = false;
        // Touches are not read during a pause, so a boost whose finger was lifted then ends here.
        int down = Application.isEditor ? (Input.GetMouseButton(0) ? 1 : 0) : Input.touchCount;
        while (touches > down) OnTouchEnded(0);
    }
    
    void Awake() {
	// Runs on each scene load, so a restarted level begins again at speed 4 with no shield and no
	// game over.
	GameValues.Init();
	// get live textures
        for (int i=0; i<3; i++)
            lives[i] = GameObject.Find("GUIIconLife"+(i+1)).guiTexture;
        // Each lookup needs a scene object with exactly this name, and the score extras stay
        // hidden until GameOver.
        scoreText = GameObject.Find("GUITextScore").GetComponent<GUIText>();
	bonusText = GameObject.Find("GUITextBonus").GetComponent<GUIText>();
	bestScoreText = GameObject.Find("GUITextBestScore").GetComponent<GUIText>();
	bestScoreText.enabled = false;
	lastScoreText = GameObject.Find("GUITextLastScore").GetComponent<GUIText>();
	lastScoreText.enabled = false;
	bestScoreTexture = GameObject.Find("GUIIconBestScore").GetComponent<GUITexture>();
	bestScoreTexture.enabled = false;
        lastScoreTexture = GameObject.Find("GUIIconLastScore").GetComponent<GUITexture>();
        lastScoreTexture.enabled = false;
	scoreBackgroundTexture = GameObject.Find("GUIIconScoreBackground").GetComponent<GUITexture>();
	scoreBackgroundTexture.enabled = false;	
	shieldTransform = GameObject.Find("ShieldPlane").transform;
	shieldTransform.gameObject.renderer.enabled = false;
	lifeCount = 3;
	hit = false;
	blinking = false;
	if (GameValues.soundEnabled && soundLowSpeed != null)
	{
		Camera.main.audio.clip = soundLowSpeed;
		Camera.main.audio.Play();
	}
	thisTransform = transform; // get the transform before the game starts
    }
    
    /// <summary>
    /// Toggles the renderer 14 times at 0.05-second steps, 0.7 seconds in all. The even count
    /// leaves the renderer as it started, and while blinking is set, OnTriggerEnter ignores
    /// enemies.
    /// </summary>
    IEnumerator Blink()
    {
	blinking = true;
	for (int i=0; i<14; i++)
	{
		renderer.enabled = !renderer.enabled;
		yield return new WaitForSeconds(0.05f);
	}
	blinking = false;
    }

    void BroadcastPauseGame()
    {
        GameObject[] go = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach(GameObject g in go)
	    g.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
    }


    void GameOver() {
	if (GameValues.soundEnabled && soundExplosion != null)
	{
		Camera.main.audio.clip = soundExplosion;
		Camera.main.audio.loop = false;
		Camera.main.audio.Play();
	}	
	
	// place the camera and shield in their default positions
        camDestAngle = -20f;
        camDestPos = -7f;
        shieldDestPos = -7.1f;

        
       // Set before the broadcast so Initialize's pause handler leaves out the resume button.
       GameValues.gameOver = true;
       // set the player model invisible
       thisTransform.renderer.enabled = false;
       // Child renderers are hidden too; GetComponentsInChildren also returns the object's own
       // renderer.
       Renderer[] ren = thisTransform.gameObject.GetComponentsInChildren<Renderer>();
       foreach (Renderer r in ren)
         r.enabled = false;

	// This also pauses this script, so Update stops moving the ship and adding to the score.
	BroadcastPauseGame();
	
	int bestScore = PlayerPrefs.GetInt("best_score", 0);
	bestScoreText.text = bestScore.ToString();
	bestScoreText.enabled = true;
	bestScoreTexture.enabled = true;
	lastScoreText.text = GetScore().ToString();
	lastScoreText.enabled = true;
	lastScoreTexture.enabled = true;
	scoreBackgroundTexture.enabled = true;
	
	if (GetScore() > bestScore)
	{
		PlayerPrefs.SetInt("best_score", GetScore());
		PlayerPrefs.Save();
	}
	// A missing coins key counts as 1000, so the first finished run stores 1000 plus the coins
	// picked up.
	PlayerPrefs.SetInt("coins", bonus + PlayerPrefs.GetInt("coins", 1000));
	PlayerPrefs.Save();	
    }
    
    /// <summary>
    /// The cast truncates, so a raw score of 199 shows as 1.
    /// </summary>
    int GetScore()
    {
	// score grows by slidingSpeed 60 times a second whatever the frame rate, e.g. at speed 4 that
	// is 240 per second, or 2.4 points.
	return (int)(score/100);
    }

    /// <summary>
    /// Sets the shared flag that makes OnTriggerEnter skip Life and Enemy contacts for 5 seconds,
    /// and shows the shield plane meanwhile.
    /// </summary>
    IEnumerator ActivateShield() {
	GameValues.shieldActivated = true;
	
	shieldTransform.gameObject.renderer.enabled = true;
	
	yield return new WaitForSeconds(5.0f);
	
	shieldTransform.gameObject.renderer.enabled = false;

	GameValues.shieldActivated = false;
    }

    /// <summary>
    /// Coins are counted even under the shield. The shield check then skips Life and Enemy, and
    /// blinking skips only Enemy.
    /// </summary>
    void OnTriggerEnter(Collider other) { // collision detection with trigger
	// coins
	if (other.gameObject.CompareTag("Coin"))
	{
		bonus++;
		bonusText.text = bonus.ToString();
		Destroy(other.gameObject);
		
		if (GameValues.soundEnabled && soundCollectCoin != null) 
			audio.PlayOneShot(soundCollectCoin);
	}
	
	// ignore collision if shield is activated
	if (GameValues.shieldActivated) return;
	
	// shield lifes
	if (other.gameObject.CompareTag("Life"))
	{
		Destroy(other.gameObject);
		if (GameValues.soundEnabled && soundCollectLife != null) 
			audio.PlayOneShot(soundCollectLife);
		StartCoroutine (ActivateShield());
	}
	
	// ignore collision if player is blinking only for enemies
	if (blinking) return;
	
	// damage causing obstacles
        if (other.gameObject.CompareTag("Enemy"))
        {
                hit = true;
                lifeCount--;
                // lifeCount becomes 2, 1 and 0 after the first, second and third hit, which turns
                // off icons 0, 1 and 2.
                lives[2-lifeCount].enabled=false; // turn off a life icon
		Destroy(other.gameObject);
		if (GameValues.soundEnabled && soundHitEnemy != null) 
			audio.PlayOneShot(soundHitEnemy);

                if (lifeCount==0)
		{
                   GameOver();
		}
		else
		{
                   StartCoroutine(Blink());
		}
        }
    }

    void OnTriggerExit() {
        hit = false;
    }
    
    void Update() {
        if (paused) return;
	// Speed grows by 1 every 30 unpaused seconds, on top of any boost.
	GameValues.slidingSpeed += Time.deltaTime / 30.0f;
	score += GameValues.slidingSpeed * Time.deltaTime * 60.0f;
	scoreText.text = GetScore().ToString();

	// smoothly move-rotate ship
	float newYAngle = Mathf.SmoothDampAngle(thisTransform.eulerAngles.y, 90, ref shipYVelocity, 0.3f);
	thisTransform.eulerAngles = new Vector3(thisTransform.eulerAngles.x, newYAngle, thisTransform.eulerAngles.z);
	
	// smoothly rotate camera and shield
        float newCameraXAngle = Mathf.SmoothDampAngle(Camera.main.transform.eulerAngles.x, camDestAngle, ref camXAngleVelocity, 0.5f);
        Camera.main.transform.eulerAngles = new Vector3(newCameraXAngle, Camera.main.transform.eulerAngles.y, Camera.main.transform.eulerAngles.z);
        float newCameraYPos = Mathf.SmoothDamp(Camera.main.transform.localPosition.y, camDestPos, ref camYVelocity, 0.5f);
        Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x, newCameraYPos, Camera.main.transform.localPosition.z);

        float newShieldYPos = Mathf.SmoothDamp(shieldTransform.localPosition.y, shieldDestPos, ref shieldYVelocity, 0.5f);
        shieldTransform.localPosition = new Vector3(shieldTransform.localPosition.x, newShieldYPos, shieldTransform.localPosition.z);
	
	// android orientation or keyboard
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
	    // With accelerationDegree 400, the turn rate is 300 degrees per second per unit of tilt;
	    // the keyboard branch gives 150 at full axis with keyDegree 200.
	    thisTransform.Rotate(0, -GameValues.accelerationDegree*Input.acceleration.y*Time.deltaTime * 3.0f/4.0f, 0);
        }
        else // keyboard
	{
		thisTransform.Rotate(0, GameValues.keyDegree*Input.GetAxis("Horizontal")*Time.deltaTime * 3.0f/4.0f, 0);
        }
        // This is reached only while unpaused, so presses and releases during a pause are not
        // counted.
        CheckTouch();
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
			OnTouchMoved(0, Input.mousePosition);
		}
	}
	else
	{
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
	if (GameValues.soundEnabled && soundHighSpeed != null)
	{
		Camera.main.audio.clip = soundHighSpeed;
		Camera.main.audio.Play();
	}
	// The count lets OnResumeGame and OnTouchEnded remove only boosts that were actually added.
	touches++;
	GameValues.slidingSpeed += 4.0f;
        camDestAngle = -40f;
        camDestPos = -8f;
        shieldDestPos = -7.4f;
    }

    void OnTouchEnded(int fingerId)
    {
	// A finger that began during a pause added no boost, so its end takes none away.
	if (touches == 0) return;
	// Any release resets the targets and sound to rest, even if another finger still holds a
	// boost.
	touches--;
	iTween.Stop();
	if (GameValues.soundEnabled && soundLowSpeed != null)
	{
		Camera.main.audio.clip = soundLowSpeed;
		Camera.main.audio.Play();
	}
	GameValues.slidingSpeed -= 4.0f;
        camDestAngle = -20f;
        camDestPos = -7f;
        shieldDestPos = -7.1f;
    }

    void OnTouchMoved(int fingerId, Vector2 pos)
    {
    }
}
