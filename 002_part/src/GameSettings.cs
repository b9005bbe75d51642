/*
 * Runs the game's screens, round timer, score and music. Each screen method sets Time.timeScale
 * and activates only the matching panel from uiPanels, so Awake fills that list before its closing
 * call to Menu. Update counts currentTime down and calls EndScreen at zero. Pickups feed time and
 * points in through AddTime and AddScore, which keep a shrinking bonus in timeToAdd and a
 * multiplier in comboIndex. Music crossfades between the menu and game tracks, and the high score
 * persists in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public int frameRate = 60;

    public GameObject hudScoreContainerUI;

    public UILabel endScreenScoreUi;

    public UILabel endScreenHighScoreUi;

    public UIPanel endScreenEasy;

    public UIPanel endScreenNormal;

    public GameMode gameMode;
    public float startTime = 60;
    public float scoreToAdd = 100;
    public float timeToAdd = 30;
    public float chainReductionTime = 5;
    public float musicVolume = 0.2f;
    public float musicFadeTime = 1f;
   
	public UIPanel mainMenu, pauseMenu, hud, options, howToPlayEasy, howToPlayNormal;
	public UIPanel scienceBehindGame;
	public SimpleButton continueButton;
    public GameObject howToPlayNormalBackButton;
    public GameObject howToPlayNormalPlayButton;
    public GameObject howToPlayEasyBackButton;
    public GameObject howToPlayEasyPlayButton;
    private UIPanel howToPlay;

	public CollectableItems collectableItems;
	public GameObject enemies;

	private List<UIPanel> uiPanels = new List<UIPanel> ();

	public UILabel hudTimeUi;
	public UILabel hudScoreUi;
	public UILabel comboUI;
	public UIWidget mainTitle;
	public UIWidget backgroundUI;
	private UIPanel endScreen;
    
	public HighScoreLabel highScoreMenu;

    public TiledBackground background;
    public Facts facts;

    public AudioSource musicMenu;
	private float musicMenuVolume;
    public AudioSource musicGame;
	private float musicGameVolume;
	/// <summary>
	/// Holds the inspector value of timeToAdd, which AddTime lowers; ResetUI restores it from here.
	/// </summary>
	private float startTimeToAdd;

	public AudioSource sfxButton;

    public AudioSource sfxTime;
    private bool sfxTimeTriggered;

	private AudioSource selectedAudio;
	/// <summary>
	/// Static, so every instance and pickups such as FlowerPickup read the same toggles.
	/// </summary>
	public static bool musicOn = true, sfxOn = true;

	/// <summary>
	/// Set in Update from the timer; FishController reads it to ignore hits and combos outside a
	/// round.
	/// </summary>
	public static bool IsPlaying;

	private FishController fishController;
	/// <summary>
	/// Static so other scripts can read the timer through GetTime; a round runs once it has moved
	/// from startTime.
	/// </summary>
	private static float currentTime;
	private ObjectPool[] objectScripts;

	private TweenColor timeColor;
	private bool timeColorAnimating;

	/// <summary>
	/// Counts scored pickups in the current chain; the multiplier applied is comboIndex + 1.
	/// </summary>
	private int comboIndex;

    delegate void PreviousScreen();
	/// <summary>
	/// Only Menu and Pause set this, so going back from Options or a help panel returns to
	/// whichever of those two was shown last.
	/// </summary>
	PreviousScreen previousScreen;
	
	public static float GetTime ()
	{
		return currentTime;
	}

	/// <summary>
	/// Menu, the last call, needs the fish reference and the filled panel list, and Update needs
	/// the time tween.
	/// </summary>
	void Awake ()
	{
		Application.targetFrameRate = frameRate;
		
		objectScripts = FindObjectsOfType<ObjectPool> ();
		fishController = FindObjectOfType<FishController> ();
		startTimeToAdd = timeToAdd;
		ResetUI ();


		uiPanels.Add (mainMenu);
		uiPanels.Add (pauseMenu);
		uiPanels.Add (hud);
		uiPanels.Add (options);
		uiPanels.Add(howToPlayEasy);
		uiPanels.Add(howToPlayNormal);
        uiPanels.Add(endScreenEasy);
		uiPanels.Add(endScreenNormal);
		uiPanels.Add (scienceBehindGame);


		timeColor = hudTimeUi.GetComponent<TweenColor> ();

		musicGameVolume = musicGame.volume;
		musicMenuVolume = musicMenu.volume;
		
		Menu ();
	}

	void ResetUI ()
	{
		// The timer and the time per flower reset, so IsPlaying stays false until the first frame
		// counts the timer down.
		currentTime = startTime;
		timeToAdd = startTimeToAdd;
        sfxTimeTriggered = false;
		hudScoreUi.text = "0";
		comboUI.text = "0";
		comboUI.alpha = 0;
		ResetComboIndex ();
	}

	/// <summary>
	/// Each pool stops its coroutines before its objects are shown and placed again. Every child
	/// with a Reset method then receives it; children without one are skipped.
	/// </summary>
	void ResetPositions ()
	{
		for (int i = 0; i < objectScripts.Length; i++) {
			objectScripts [i].StopAllCoroutines ();
			objectScripts [i].ShowObjects ();
			objectScripts [i].SetObjectPositions ();
		    objectScripts [i].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
        
		fishController.Reset ();
		Camera.main.transform.position = new Vector3 (0f, 0f, -10f);

		collectableItems.ResetImages ();

		background.GenerateBackground ();
	}

	/// <summary>
	/// A missing key reads as 0, so this is false before the first save. Any assignment stores 1,
	/// whatever value is given.
	/// </summary>
	public bool HasPlayedBefore
	{
		get
		{
			if (PlayerPrefs.GetInt("hasPlayedBefore") == 1)
				return true;
			else
				return false;
		}
		set
		{
			PlayerPrefs.SetInt ("hasPlayedBefore", 1);
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Deletes every key, the saved high score and hasPlayedBefore included.
	/// </summary>
	public void ClearPlayerPrefs()
	{
		PlayerPrefs.DeleteAll ();
	}

	public void ResetComboIndex ()
	{
		comboIndex = 0;
		Debug.Log ("Reset");
		TweenAlpha.Begin (comboUI.gameObject, 0.2f, 0);
	}

	/// <summary>
	/// Each call lowers the bonus by chainReductionTime, never below it, then adds it. With the
	/// defaults 30 and 5 the calls add 25, 20, 15, 10, then 5 each time.
	/// </summary>
	public void AddTime ()
	{
		timeToAdd -= chainReductionTime;
		if (timeToAdd < chainReductionTime) {
			timeToAdd = chainReductionTime;
		}
        currentTime += timeToAdd;

        StartCoroutine("TimeColorCo");
        fishController.ComboAnimation();

    }

	public void AddScore (bool addToIndex)
	{
	    AddScore(addToIndex, scoreToAdd);
	}

	/// <summary>
	/// Only Normal mode scores. The label text is the score, parsed and rewritten on each call, so
	/// it must stay a plain number. Points are addToScore × (comboIndex + 1): at comboIndex 2 a
	/// 500-point flower adds 1500 and the label shows 3x. With addToIndex false the points use the
	/// current multiplier before the chain resets.
	/// </summary>
	public void AddScore (bool addToIndex, float addToScore)
	{
		if (gameMode.ToString () == "Normal") {
			TweenAlpha.Begin (hudScoreUi.gameObject, 0.3f, 1);
			hudScoreUi.alpha = 0;
			hudScoreUi.text = (float.Parse (hudScoreUi.text) + (addToScore * (comboIndex + 1))) + string.Empty;

			if (addToIndex) {
				comboUI.text = (comboIndex + 1) + "x";
				TweenAlpha.Begin (comboUI.gameObject, 0.2f, 1);
				comboIndex++;
			} else {
				ResetComboIndex ();
			}
		}
	}

    /// <summary>
    /// Shows the combo label, holds it for 1.5 seconds of scaled time, then fades it out.
    /// </summary>
    IEnumerator ComboCo ()
	{
		TweenAlpha.Begin (comboUI.gameObject, 0.2f, 1);
		yield return new WaitForSeconds (1.5f);
		TweenAlpha.Begin (comboUI.gameObject, 0.2f, 0);
	}

	/// <summary>
	/// timeColorAnimating stays set for two seconds, so Update leaves the time label's colour to
	/// this green flash.
	/// </summary>
	IEnumerator TimeColorCo ()
	{
		timeColorAnimating = true;
		hudTimeUi.alpha = 0;
		TweenAlpha.Begin (hudTimeUi.gameObject, 0.2f, 1);
		timeColor.to = Color.green;
		timeColor.enabled = true;
		yield return new WaitForSeconds (2);
		timeColor.enabled = false;
		timeColorAnimating = false;
	}

	/// <summary>
	/// A time scale of 0 freezes the round. The fish moves to z -100, and Play returns it to z 0.
	/// </summary>
	void Menu ()
	{
		Time.timeScale = 0f;

		SelectMusic (musicMenu);

		Vector3 fishStartPos = fishController.transform.position;
		fishStartPos.z = -100f;
		fishController.transform.position = fishStartPos;

		mainTitle.gameObject.SetActive (true);
		backgroundUI.gameObject.SetActive (true);
		HighScore (true);
		for (int i = 0; i < uiPanels.Count; i++) {
			if (uiPanels [i] == mainMenu) {
				uiPanels [i].gameObject.SetActive (true);
			} else {
				uiPanels [i].gameObject.SetActive (false);
			}
		}

		previousScreen = new PreviousScreen (Menu);
	}
    
    public void CallPreviousScreen ()
    {
		previousScreen ();
	}

	public void Pause ()
	{
		SelectMusic (musicMenu);
		Time.timeScale = 0f;

		mainTitle.gameObject.SetActive (true);
		backgroundUI.gameObject.SetActive (true);
		HighScore (true);
		for (int i = 0; i < uiPanels.Count; i++) {
			if (uiPanels [i] == pauseMenu) {
				uiPanels [i].gameObject.SetActive (true);
			} else {
				uiPanels [i].gameObject.SetActive (false);
			}
		}

		previousScreen = new PreviousScreen (Pause);
    }

	/// <summary>
	/// A mode string other than Easy or Normal leaves the previous gameMode and its settings as
	/// they were.
	/// </summary>
	public void Play (string _gameMode)
	{
		switch (_gameMode)
        {
			case "Easy":
				gameMode = GameMode.Easy;
                enemies.SetActive(false);
                hudScoreContainerUI.SetActive(false);
                continueButton.action = SimpleButton.ButtonMode.practice;
				break;
			case "Normal":
				gameMode = GameMode.Normal;
                enemies.SetActive(true);
                hudScoreContainerUI.SetActive(true);
                continueButton.action = SimpleButton.ButtonMode.play;
				break;
		}
        
		Time.timeScale = 1f;

		SelectMusic (musicGame);

		Vector3 fishStartPos = fishController.transform.position;
		fishStartPos.z = 0f;
		fishController.transform.position = fishStartPos;

		mainTitle.gameObject.SetActive (false);
		backgroundUI.gameObject.SetActive (false);
		HighScore (false);
		for (int i = 0; i < uiPanels.Count; i++) {
			if (uiPanels [i] == hud) {
				uiPanels [i].gameObject.SetActive (true);
			} else {
				uiPanels [i].gameObject.SetActive (false);
			}
		}
	}

	public void Options ()
	{
        
		Time.timeScale = 0f;

		mainTitle.gameObject.SetActive (true);
		backgroundUI.gameObject.SetActive (true);
		backgroundUI.gameObject.SetActive (true);
		HighScore (false);
		for (int i = 0; i < uiPanels.Count; i++) {
			if (uiPanels [i] == options) {
				uiPanels [i].gameObject.SetActive (true);
			} else {
				uiPanels [i].gameObject.SetActive (false);
			}
		}
	}

    public void HowToPlay()
    {
        HowToPlay(false);
    }

    /// <summary>
    /// Picks the help panel for the current mode; play true shows its play button, otherwise its
    /// back button.
    /// </summary>
    public void HowToPlay(bool play)
    {
        
        Time.timeScale = 0f;

        if (gameMode.ToString() == "Normal")
        {
           howToPlay = howToPlayNormal;
           if (play)
           {
               howToPlayNormalPlayButton.SetActive(true);
               howToPlayNormalBackButton.SetActive(false);
           }
           else
           {
               howToPlayNormalPlayButton.SetActive(false);
               howToPlayNormalBackButton.SetActive(true);
           }
        }
        else
       {
           howToPlay = howToPlayEasy;
           if (play)
           {
               howToPlayEasyPlayButton.SetActive(true);
               howToPlayEasyBackButton.SetActive(false);
           }
           else
           {
               howToPlayEasyPlayButton.SetActive(false);
               howToPlayEasyBackButton.SetActive(true);
           }
       }
        


        mainTitle.gameObject.SetActive(false);
        backgroundUI.gameObject.SetActive(true);
		HighScore (false);
		for (int i = 0; i < uiPanels.Count; i++) {
			if (uiPanels [i] == howToPlay) {
				uiPanels [i].gameObject.SetActive (true);
			} else {
				uiPanels [i].gameObject.SetActive (false);
			}
		}
    }

	public void ScienceBehindGame()
	{
		Time.timeScale = 0f;

		mainTitle.gameObject.SetActive(false);
		backgroundUI.gameObject.SetActive(true);
		HighScore (false);
		for (int i = 0; i < uiPanels.Count; i++) {
			if (uiPanels [i] == scienceBehindGame) {
				uiPanels [i].gameObject.SetActive (true);
			} else {
				uiPanels [i].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// In Normal mode the score is read from the label before ResetUI sets it to 0. ResetUI also
	/// returns the timer to startTime, where the zero time scale keeps it, so Update stops calling
	/// here. In Easy mode the timer stays at zero, so Update calls this on every frame until
	/// PlayAgain or MainMenu resets it. sfxTimeTriggered keeps the time-up sound to a single play.
	/// </summary>
	public void EndScreen ()
	{
        if (gameMode.ToString() == "Normal")
        {
            endScreen = endScreenNormal;
            
            facts.RandomFact();

			float score = float.Parse (hudScoreUi.text);

			if (PlayerPrefs.GetFloat ("highscore") < score) {
				PlayerPrefs.SetFloat ("highscore", score);
				PlayerPrefs.Save ();
			}

			ResetUI ();
			endScreenScoreUi.text = score + string.Empty;
			endScreenHighScoreUi.text = PlayerPrefs.GetFloat ("highscore") + string.Empty;
		} else {
			endScreen = endScreenEasy;
		}

		mainTitle.gameObject.SetActive (false);
		backgroundUI.gameObject.SetActive (true);
		HighScore (false);
		for (int i = 0; i < uiPanels.Count; i++) {
			if (uiPanels [i] == endScreen) {
				uiPanels [i].gameObject.SetActive (true);
			} else {
				uiPanels [i].gameObject.SetActive (false);
			}
		}

		Time.timeScale = 0f;
	}

	/// <summary>
	/// Timer and board are reset before Play restores the time scale.
	/// </summary>
	public void PlayAgain (string _gameMode)
	{
		ResetUI ();
		ResetPositions ();
		Play (_gameMode);
	}

	public void MainMenu ()
	{
		ResetUI ();
		ResetPositions ();
		Menu ();
	}

	public void Twitter ()
    {
		TwitterAndroid.init ("TWITTER_CONSUMER_KEY", "TWITTER_CONSUMER_SECRET");

		if (!TwitterAndroid.isLoggedIn ()) {
			TwitterAndroid.showLoginDialog ();
			// Removing LoggedIn before adding it keeps one subscription however often this runs.
			TwitterManager.loginSucceededEvent -= LoggedIn;
			TwitterManager.loginSucceededEvent += LoggedIn;
		} else {
			LoggedIn ("username");
		}
	}

    void LoggedIn (string username)
    {
		string tweet = "I just scored " + PlayerPrefs.GetFloat ("highscore") +" in Zenmenex Research's 'Camelina Caper!' Think you can do better? http://camelinacaper.example";
		TwitterAndroid.postStatusUpdate (tweet);
	}

	void SelectMusic (AudioSource music)
	{
		if (musicOn) {
			// A fade still running for the other track is stopped, or its end would stop this one.
			if (selectedAudio != music) {
				StopCoroutine ("SelectMusicCo");
			}
			StartCoroutine ("SelectMusicCo", music);
		}
    }

	/// <summary>
	/// Does nothing when the track is already selected. The fade steps by 0.02 / musicFadeTime on
	/// each frame rather than by deltaTime, so it also runs at a time scale of 0; musicFadeTime 1
	/// takes 50 frames. The old track ends at volume 0 and is stopped.
	/// </summary>
	IEnumerator SelectMusicCo (AudioSource music)
	{
		if (selectedAudio != music) {
			selectedAudio = music;
			selectedAudio.Play ();

			Debug.Log (selectedAudio);

			AudioSource deselectedAudio;
			if (music == musicGame) {
				deselectedAudio = musicMenu;
			} else {
				deselectedAudio = musicGame;
			}

			float t = 0f;
			while (t < 1f) {
				t += (0.02f / musicFadeTime);
				deselectedAudio.volume = Mathf.Lerp (musicVolume, 0f, t);
				selectedAudio.volume = Mathf.Lerp (0f, musicVolume, t);
				yield return null;
			}

			deselectedAudio.volume = 0f;
			selectedAudio.volume = musicVolume;
			deselectedAudio.Stop ();
		}
	}

	/// <summary>
	/// Returns the new state. Turning music on replays the selected track only if it is not already
	/// playing.
	/// </summary>
	public bool MusicToggle ()
	{
		musicOn = !musicOn;
		if (musicOn) {
			if (!selectedAudio.isPlaying) {
				selectedAudio.Play ();
			}
		} else {
			selectedAudio.Stop ();
		}

		return musicOn;
	}

	public bool SfxToggle ()
	{
		sfxOn = !sfxOn;
		return sfxOn;
	}

	/// <summary>
	/// Shows the label only when asked and when a stored score above 0 exists; a missing key reads
	/// as 0.
	/// </summary>
	void HighScore (bool active)
	{
		if (active && PlayerPrefs.GetFloat ("highscore") > 0) {
			highScoreMenu.score.text = PlayerPrefs.GetFloat ("highscore") + string.Empty;
			highScoreMenu.gameObject.SetActive (true);
		} else {
			highScoreMenu.gameObject.SetActive (false);
			return;
		}
	}
	
	void Update ()
	{
		// A round counts as running once the timer has moved from startTime, even when added time
		// takes it above.
		if (currentTime != startTime) {
			IsPlaying = true;
		} else {
			IsPlaying = false;
		}

		// For example, 75.4 seconds shows as 01:15.
		string minutes = Mathf.Floor (currentTime / 60).ToString ("00");
		string seconds = Mathf.Floor (currentTime % 60).ToString ("00");

		hudTimeUi.text = minutes + ":" + seconds;

		if (!timeColorAnimating) {
			// Under 10 seconds the label tweens to red, unless the green flash is running.
			if (currentTime < 10) {
				timeColor.to = Color.red;
				timeColor.enabled = true;
			} else {
				hudTimeUi.color = Color.white;
				timeColor.enabled = false;
			}
		}

		if (currentTime > 0) {
			currentTime -= Time.deltaTime;
		} else {
			currentTime = 0;

		    if (!sfxTimeTriggered && sfxOn)
		    {
		        sfxTime.Play();
		        sfxTimeTriggered = true;
		    }

			EndScreen ();
		}
	}

	/// <summary>
	/// Several methods compare gameMode.ToString() against these names, so renaming a member
	/// changes that behaviour.
	/// </summary>
	public enum GameMode
	{
		Easy,
		Normal
	}
}
