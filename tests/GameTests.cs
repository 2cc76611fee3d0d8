/*
 * Drives the game through Program.Start and typed Program.Do commands, then checks what shows on
 * screen (GUI text, renderer state, menu yaw) and what PlayerPrefs saved. Before each test the
 * constructor points PlayerPrefs at a new temp file, resets the picked vehicle and seeds Random;
 * Dispose deletes that file afterwards. Tests run one at a time because they share static state
 * such as PlayerPrefs.path, GameValues and Application.quitRequested.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through example/: its levels, its typed commands and the stand-in's frames.
public class GameTests : System.IDisposable {
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test and each one
	/// starts from empty prefs.
	/// </summary>
	public GameTests() {
		PlayerPrefs.path = Path.GetTempFileName();
		// The field is static and would keep the last test's pick; the picker test relies on
		// starting at 0.
		RotateNSelect.selectedVehicle = 0;
		// A fixed seed makes Random draws repeat the same way from run to run.
		Random.seed = 7;
	}

	public void Dispose() { File.Delete(PlayerPrefs.path); }

	static void Do(params string[] commands) {
		foreach (string command in commands) Program.Do(command);
	}

	static GameObject Find(string name) { return GameObject.Find(name); }
	static string Text(string name) { return Find(name).GetComponent<GUIText>().text; }
	static bool Shown(string name) { return Find(name).renderer.enabled; }
	/// <summary>
	/// Rounds to whole degrees, then takes it mod 360 so a full turn reads as 0: 359.6 rounds to
	/// 360, which gives 0.
	/// </summary>
	static float Yaw(string name) { return (float)System.Math.Round(Find(name).transform.eulerAngles.y) % 360; }
	// Drops what is held in memory, so the next read comes from the file.
	static void ReadPrefsBack() { PlayerPrefs.path = PlayerPrefs.path; }
	/// <summary>
	/// Unlike Find, which returns one object, this returns every object with exactly that name, so
	/// clones can be counted or checked as gone.
	/// </summary>
	static GameObject[] All(string name) { return ((GameObject[])Object.FindObjectsOfType(typeof(GameObject))).Where(g => g.name == name).ToArray(); }
	/// <summary>
	/// Returns names in child order, and callers compare whole arrays, so the order of the Buttons
	/// children matters.
	/// </summary>
	static string[] PauseButtonsShown() { return Find("Buttons").GetComponentsInChildren<Renderer>().Where(r => r.enabled).Select(r => r.name).ToArray(); }

	/// <summary>
	/// Android is the default because the iPhone pause menu has no Quit button.
	/// </summary>
	static void Play(RuntimePlatform platform = RuntimePlatform.Android) {
		Program.Start(platform);
		Do("tap StartButton", "tap OkButton");
	}

	// Drops a copy of a spawner's prefab onto the ship.
	static GameObject Drop(Transform prefab) {
		GameObject copy = (GameObject)Object.Instantiate(prefab.gameObject, Find("PlayerCube").transform.position, Quaternion.identity);
		// Runs one frame so the game handles the dropped copy before the caller reads the result.
		Engine.Frame();
		return copy;
	}

	/// <summary>
	/// Copies come from the spawners' own prefabs, so they act like spawned ones.
	/// </summary>
	static Transform Coin { get { return Find("Spawner").GetComponent<BonusCreate>().coinPrefab; } }
	static Transform Enemy { get { return Find("Spawner").GetComponent<EnemyCreate>().enemyPrefab; } }
	static Transform Life { get { return Find("Spawner").GetComponent<LifeCreate>().lifePrefab; } }

	[Fact]
	public void MenuShowsSavedBestScoreAndCoins() {
		Program.Start(RuntimePlatform.Android);
		// A fresh prefs file gives the defaults: best score 0 and 1000 coins.
		Assert.Equal(new[] { "0", "1000" }, new[] { Text("GUITextBestScore"), Text("GUITextCoins") });
		PlayerPrefs.SetInt("best_score", 42);
		PlayerPrefs.SetInt("coins", 7);
		PlayerPrefs.Save();
		// Without this reread, Start would see the values held in memory, not the ones on disk.
		ReadPrefsBack();
		Program.Start(RuntimePlatform.Android);
		Assert.Equal(new[] { "42", "7" }, new[] { Text("GUITextBestScore"), Text("GUITextCoins") });
	}

	[Fact]
	public void SoundButtonSwitchesSoundAndIsSaved() {
		Program.Start(RuntimePlatform.Android);
		Do("tap SoundButton");
		Assert.False(GameValues.soundEnabled);
		Assert.Equal("soundOff", Find("SoundButton").renderer.material.name);
		ReadPrefsBack();
		Assert.Equal(0, PlayerPrefs.GetInt("is_sound_on", 1));
		// Setting the flag back to true shows that Start reloads the saved "off" value.
		GameValues.soundEnabled = true;
		Program.Start(RuntimePlatform.Android);
		Assert.False(GameValues.soundEnabled);
		Assert.Equal("soundOff", Find("SoundButton").renderer.material.name);
		Do("tap SoundButton");
		Assert.True(GameValues.soundEnabled);
		Assert.Equal("soundOn", Find("SoundButton").renderer.material.name);
	}

	[Fact]
	public void MenuTurnsToOptionsHelpAndCreditsAndBack() {
		Program.Start(RuntimePlatform.Android);
		// Each wait lets the menu finish turning before its yaw is read.
		Do("tap OptionsButton", "wait 2");
		Assert.Equal(90, Yaw("Menu"));
		Do("tap HelpButton", "wait 2");
		Assert.Equal(180, Yaw("Menu"));
		Assert.Equal("help", Find("WallPlane").renderer.material.name);
		Do("tap WallPlane", "wait 2", "tap CreditsButton", "wait 2");
		Assert.Equal(180, Yaw("Menu"));
		Assert.Equal("credits", Find("WallPlane").renderer.material.name);
		// Escape from the help or credits face returns to options at 90; on the front face at 0 it
		// quits.
		Do("key Escape", "wait 2");
		Assert.Equal(90, Yaw("Menu"));
		Do("tap BackButton", "wait 2");
		Assert.Equal(0, Yaw("Menu"));
		Assert.False(Application.quitRequested);
		Do("key Escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void MoreGamesOpensTheStoreAndQuitQuits() {
		Program.Start(RuntimePlatform.Android);
		StringWriter output = new StringWriter();
		TextWriter console = System.Console.Out;
		// The store link is written to the console, so output is captured to check it.
		System.Console.SetOut(output);
		Do("tap MoreGamesButton");
		System.Console.SetOut(console);
		Assert.StartsWith("open https://play.google.com/store/", output.ToString());
		Do("tap QuitButton");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void PickerWrapsRoundTheVehiclesAndStartsTheRunWithThePickedOne() {
		Program.Start(RuntimePlatform.Android);
		Do("tap StartButton", "key Escape");
		Assert.Equal(0, Application.loadedLevel);
		Do("tap StartButton");
		Assert.Equal(2, Application.loadedLevel);
		Do("tap LeftButton");
		// From vehicle 0, Left wraps to the third ship; two Rights then go 2 → 0 → 1, so Ship2
		// shows.
		Assert.Equal(new[] { false, false, true }, new[] { Shown("Ship1"), Shown("Ship2"), Shown("Ship3") });
		Do("tap RightButton", "tap RightButton");
		Assert.Equal(new[] { false, true, false }, new[] { Shown("Ship1"), Shown("Ship2"), Shown("Ship3") });
		Do("tap OkButton");
		Assert.Equal(1, Application.loadedLevel);
		GameObject player = GameObject.Find("PlayerCube");
		Assert.Equal("ship2", player.renderer.material.name);
		Assert.True(player.CompareTag("Player"));
	}

	[Fact]
	public void RunScoresSpeedsUpWhileHeldAndSteers() {
		Play();
		Assert.Empty(PauseButtonsShown());
		Do("wait 2");
		Assert.True(int.Parse(Text("GUITextScore")) > 0);
		float speed = GameValues.slidingSpeed;
		Assert.True(speed > 4);
		Do("hold");
		// Holding adds 4 to the speed; precision 1 compares to one decimal place.
		Assert.Equal(speed + 4, GameValues.slidingSpeed, 1);
		Do("release");
		Assert.Equal(speed, GameValues.slidingSpeed, 1);
		GameObject coin = All("Coin(Clone)")[0];
		// The coin's bearing from the origin, Atan2(x, z); tilting 0.5 for 0.1 s turns the world
		// by -20 degrees, which is why the skybox reads 340.
		float coinAngle = Mathf.Atan2(coin.transform.position.x, coin.transform.position.z) * Mathf.Rad2Deg;
		Do("tilt 0.5", "wait 0.1");
		float turned = Mathf.Atan2(coin.transform.position.x, coin.transform.position.z) * Mathf.Rad2Deg - coinAngle;
		Assert.Equal(-20, turned, 0);
		Assert.Equal(340, Yaw("Skybox"));
		Assert.All(All("Beanstalk(Clone)"), b => Assert.Equal(340, b.transform.eulerAngles.y, 0));
	}

	[Fact]
	public void SpawnersDropThingsThatGoBelowMinus8AndReplaceTheRoad() {
		Play();
		// Lifting the ship to y 100 keeps it out of the way, so everything falls past it.
		Find("PlayerCube").transform.position = new Vector3(0, 100, 0);
		var seen = new System.Collections.Generic.HashSet<GameObject>();
		for (int frame = 0; frame < 26 * 30; frame++) {
			Engine.Frame();
			foreach (GameObject g in (GameObject[])Object.FindObjectsOfType(typeof(GameObject))) {
				seen.Add(g);
				// Beanstalks may sink to -16 and everything else to -8, each with 0.2 of slack.
				if (g.name == "Beanstalk(Clone)") Assert.True(g.transform.position.y > -16.2f);
				else if (g.name.EndsWith("(Clone)")) Assert.True(g.transform.position.y > -8.2f);
			}
			// Exactly two beanstalks must exist in every frame, so each one removed is replaced in
			// the same frame.
			Assert.Equal(2, All("Beanstalk(Clone)").Length);
		}
		// Each kind must have been seen and then destroyed.
		foreach (string name in new[] { "Coin(Clone)", "Enemy(Clone)", "Life(Clone)", "Beanstalk(Clone)" })
			Assert.Contains(seen, g => g.name == name && !All(name).Contains(g));
	}

	[Fact]
	public void CoinAddsBonusAndShieldTakesNoHitsFor5Seconds() {
		Play();
		GameObject coin = Drop(Coin);
		Assert.Equal("1", Text("GUITextBonus"));
		Assert.DoesNotContain(coin, All("Coin(Clone)"));
		Drop(Life);
		Assert.True(Shown("ShieldPlane"));
		Drop(Enemy);
		// The shield takes this hit, so the first life icon stays.
		Assert.True(Find("GUIIconLife1").guiTexture.enabled);
		Do("wait 5");
		Assert.False(Shown("ShieldPlane"));
		Drop(Enemy);
		Assert.False(Find("GUIIconLife1").guiTexture.enabled);
	}

	[Fact]
	public void ThirdHitEndsTheRunAndSavesScoresAndCoins() {
		// Starting with best 1 and coins 5: one coin makes the saved total 6, and a 3-second run
		// beats 1.
		PlayerPrefs.SetInt("best_score", 1);
		PlayerPrefs.SetInt("coins", 5);
		Play();
		Do("wait 3");
		Drop(Coin);
		Drop(Enemy);
		Assert.False(Find("GUIIconLife1").guiTexture.enabled);
		Assert.True(Find("PlayerCube").GetComponent<PlayerMove>().blinking);
		Drop(Enemy);
		// A hit during the blinking costs no life, so icon 2 stays.
		Assert.True(Find("GUIIconLife2").guiTexture.enabled);
		Do("wait 1");
		Assert.True(Shown("PlayerCube"));
		Drop(Enemy);
		Do("wait 1");
		Drop(Enemy);
		// The third counted hit hides the ship and shows the end buttons.
		Assert.False(Shown("PlayerCube"));
		Assert.Equal(new[] { "RestartButton", "MainMenuButton", "QuitButton" }, PauseButtonsShown());
		string score = Text("GUITextScore");
		Assert.Equal(score, Text("GUITextLastScore"));
		// The screen still shows the old best of 1, while the file gets the new score.
		Assert.Equal("1", Text("GUITextBestScore"));
		Assert.True(Find("GUITextLastScore").GetComponent<GUIText>().enabled && Find("GUITextBestScore").GetComponent<GUIText>().enabled);
		ReadPrefsBack();
		Assert.Equal(int.Parse(score), PlayerPrefs.GetInt("best_score"));
		Assert.Equal(6, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void PauseStopsPlayUntilResumeAndTheButtonsRestartOrLeave() {
		Play();
		Do("wait 2");
		// Each of the three ways to pause must freeze score and falling, and Resume must restart
		// both.
		foreach (string pause in new[] { "key Escape", "key Menu", "background" }) {
			Do(pause);
			Assert.Equal(new[] { "ResumeButton", "RestartButton", "MainMenuButton", "QuitButton" }, PauseButtonsShown());
			string score = Text("GUITextScore");
			Vector3 coin = All("Coin(Clone)")[0].transform.position;
			Do("wait 1");
			Assert.Equal(score, Text("GUITextScore"));
			Assert.Equal(coin.y, All("Coin(Clone)")[0].transform.position.y);
			Do("tap ResumeButton", "wait 1");
			Assert.Empty(PauseButtonsShown());
			Assert.NotEqual(score, Text("GUITextScore"));
		}
		// A press on Resume held past the resume added no boost, so its release takes none away.
		Do("key Escape");
		float speed = GameValues.slidingSpeed;
		// The press lands at Resume's screen point and is held for a second before release.
		Input.Press(Camera.main.WorldToScreenPoint(Find("ResumeButton").transform.position));
		Engine.Run(1);
		Input.Release();
		Engine.Frame();
		Assert.True(GameValues.slidingSpeed > speed);
		Do("key Escape", "tap RestartButton");
		// Restart reloads level 1 with the score back at 0.
		Assert.Equal(new[] { "1", "0" }, new[] { Application.loadedLevel.ToString(), Text("GUITextScore") });
		Do("key Escape", "tap MainMenuButton");
		Assert.Equal(0, Application.loadedLevel);
		// On iPhone the pause menu drops Quit.
		Play(RuntimePlatform.IPhonePlayer);
		Do("key Escape");
		Assert.Equal(new[] { "ResumeButton", "RestartButton", "MainMenuButton" }, PauseButtonsShown());
	}

	[Fact]
	public void TapsOnHiddenButtonsOrOnObjectsThatAreNoButtonDoNothing() {
		Play();
		// While playing, the pause buttons are hidden and the ship is no button, so these taps
		// change nothing.
		Do("wait 1", "tap RestartButton", "tap QuitButton", "tap PlayerCube");
		Assert.False(Application.quitRequested);
		Assert.NotEqual("0", Text("GUITextScore"));
		Assert.Empty(PauseButtonsShown());
		// Even when paused, tapping the ship neither leaves level 1 nor hides the four buttons.
		Do("key Escape", "tap PlayerCube");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(4, PauseButtonsShown().Length);
	}
}
