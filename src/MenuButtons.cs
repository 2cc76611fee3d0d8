using UnityEngine;

public class MenuButtons : MonoBehaviour {
		
	public GameObject soundButton;
	public Material soundOnMaterial;
	public Material soundOffMaterial;
	public GameObject wall;
	public Material creditsWallMaterial;
	public Material helpWallMaterial;
	public AudioClip buttonClickSound;
	public GUITexture loadingTexture;
	
	private int activeMenu = 0;
	private float yVelocity = 0.0F;


	void Start () {
	
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		loadingTexture.enabled = false;
		
		GUIText text = GameObject.Find("GUITextBestScore").GetComponent<GUIText>();
		text.text = PlayerPrefs.GetInt("best_score",0).ToString();
		GUIText coins = GameObject.Find("GUITextCoins").GetComponent<GUIText>();
		coins.text = PlayerPrefs.GetInt("coins",1000).ToString();
		
		GameValues.soundEnabled = (PlayerPrefs.GetInt("is_sound_on",1) == 1);
		if(!GameValues.soundEnabled) {
			soundButton.renderer.material = soundOffMaterial;
		}
		
		#if UNITY_IPHONE || UNITY_ANDROID || UNITY_WP8 || UNITY_BLACKBERRY || UNITY_BADA
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			GameObject quitGo = GameObject.Find("QuitButton");
           		quitGo.renderer.enabled = false;
			
		}
		#endif

	}
	
	void Update () {
		
		checkKeys();
		checkTouch();
		slideMenu();
		
	}
	
	
	//=====================================================================================
	
	void slideMenu() {
		Vector3 nextEulerAngles = transform.eulerAngles;
		nextEulerAngles.Set(transform.eulerAngles.x,
		                    Mathf.SmoothDampAngle(transform.eulerAngles.y, activeMenu*90, ref yVelocity, 0.3f),
		                    transform.eulerAngles.z);
		transform.eulerAngles = nextEulerAngles;
	}
	
	void checkKeys() {
		if(Input.GetKeyDown(KeyCode.Escape)) { 
			if(GameValues.soundEnabled && buttonClickSound != null) {
				audio.PlayOneShot(buttonClickSound);	
			}
			if(activeMenu == 0) {
				Application.Quit();
			} else {
				activeMenu--;
			}
			
		}
	}
	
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
			iTween.ShakePosition(hit.rigidbody.gameObject,iTween.Hash("x",0.1f,"y",0.1f,"z",0.1f,"time",0.3f,"loopType", iTween.LoopType.none, "onComplete", "OnTweenEnded", "onCompleteTarget", gameObject, "onCompleteParams", objName));
		}
	}
	
	void OnTouchEnded(int fingerId) {
		
	}
	
	void OnTouchMoved(int fingerId, Vector2 pos) {
		
	}	
	
	void OnTweenEnded(string name) {
		switch(name) {
		
		case "StartButton":
			RenderSettings.ambientLight = Color.black;
			loadingTexture.enabled = true;
			Application.LoadLevel(2);
			break;
		
		case "SoundButton":
			soundButton.renderer.material = (GameValues.soundEnabled)?soundOffMaterial:soundOnMaterial;
			GameValues.soundEnabled = !GameValues.soundEnabled;
			PlayerPrefs.SetInt("is_sound_on",(GameValues.soundEnabled)?1:0);
			PlayerPrefs.Save();
			break;
		case "OptionsButton":
			activeMenu++;
			break;
		
		case "QuitButton":
			Application.Quit();
			break;
		
		case "MoreGamesButton":
			#if (UNITY_IPHONE || UNITY_ANDROID)
			Application.OpenURL("https://play.google.com/store/apps/developer?id=SOLVITRO");
			#else
			Application.OpenURL("http://studio.example/");
			#endif
			break;
		
		case "HelpButton":
			wall.renderer.material = helpWallMaterial;
			activeMenu++;
			break;
		case "CreditsButton":
			wall.renderer.material = creditsWallMaterial;
			activeMenu++;
			break;		
			
		
		case "WallPlane":
		case "BackButton":
			activeMenu--;
			break;
		}
	}
	
}
