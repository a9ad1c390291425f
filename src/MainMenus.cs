/*
 * Runs the menu scene. On start it loads saved progress once per session, picks whether the main
 * menu child or the level selection child is shown, and marks the level buttons by the unlocked
 * level. Buttons move between the main menu, mode selection and level selection, and Escape walks
 * back along the same path. PlayLevel stores the chosen level and sends the game through the
 * loading scene, which reads GameContants.currentScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenus : MonoBehaviour {
	
	public GameObject mainMenu;
	public GameObject modeSelection;
	public GameObject levelSelectionMenu;
	public Transform levels;
	// Use this for initialization
	void Start () {
		Time.timeScale = 1.0f;
		mainMenu.SetActive (true);

		// isPrefInitialized stops PlayerPrefs from being read again on later visits, so those
		// visits keep the values HUD has updated in memory.
		if (!GameContants.isPrefInitialized) {
			GameContants.isPrefInitialized = true;
			GameContants.UnlockedLevel = PlayerPrefs.GetInt (GameContants.PlayPrefNames.UNLOCK_LEVEL.ToString (), 0);
			Debug.Log("CL:"+GameContants.UnlockedLevel);
			GameContants.coinsInHand = PlayerPrefs.GetInt (GameContants.PlayPrefNames.COINS_IN_HAND.ToString (), GameContants.Default_Coins_In_Hand);
			PlayerPrefs.Save();
			transform.GetChild(0).gameObject.SetActive (true);
			transform.GetChild(1).gameObject.SetActive (false);
		} else if (GameContants.isLevelSelectionMenu) {
			GameContants.isLevelSelectionMenu = false;
			transform.GetChild(0).gameObject.SetActive (false);
			transform.GetChild(1).gameObject.SetActive (true);
		} else {
			transform.GetChild(0).gameObject.SetActive (true);
			transform.GetChild(1).gameObject.SetActive (false);
		}

		// Preselects the newest unlocked level.
		GameContants.currentLevel = GameContants.UnlockedLevel;
		for(int levelCounter=0;levelCounter<GameContants.Total_Levels;levelCounter++)
		{
			// Levels below the unlocked one get child 2 hidden, three inner markers turned on and
			// child 1's Image turned off. The unlocked level only gets child 2 hidden and the
			// Image off, and later levels keep their scene state. For example, with UnlockedLevel
			// 2, levels 0 and 1 are marked, level 2 is opened and levels 3 to 9 are unchanged.
			if(levelCounter<GameContants.UnlockedLevel)
			{
				levels.GetChild(levelCounter).GetChild(2).gameObject.SetActive(false);
				levels.GetChild(levelCounter).GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
				levels.GetChild(levelCounter).GetChild(1).GetChild(1).GetChild(0).gameObject.SetActive(true);
				levels.GetChild(levelCounter).GetChild(1).GetChild(2).GetChild(0).gameObject.SetActive(true);
				levels.GetChild(levelCounter).GetChild(1).GetComponent<Image>().enabled=false;
			}else if(levelCounter==GameContants.UnlockedLevel){
				levels.GetChild(levelCounter).GetChild(2).gameObject.SetActive(false);
				levels.GetChild(levelCounter).GetChild(1).GetComponent<Image>().enabled=false;
			}
		}
		SoundManager.Instance.PlayMusic (0);
	}

	void Update(){
		// On Android the back button arrives as Escape.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BackKeyPressed ();
		}
	}

	public void PlayGame(){
		SoundManager.Instance.PlaySound(0);
		modeSelection.SetActive (true);
		mainMenu.SetActive (false);
	}

	public void ModeSelection(int modeID){
		SoundManager.Instance.PlaySound(0);
		// Any other ID only plays the click sound.
		if (modeID == 0) {
			modeSelection.SetActive (true);
			mainMenu.SetActive (false);
		} else if (modeID == 1) {
			levelSelectionMenu.SetActive(true);
			modeSelection.SetActive (false);
		}
	}

	public void CharacterSelection(int characterID)
	{
		// HUD reads this to tint the controls, and LevelLoader reads it to set the vehicle.
		GameContants.currentHero = characterID;
	}

	public void PlayLevel(int selectLevel){
		SoundManager.Instance.PlaySound(0);
		// Selecting a locked level does nothing beyond the click sound.
		if (selectLevel <= GameContants.UnlockedLevel) {
			GameContants.levelFailCounter = 0;
			GameContants.currentLevel = selectLevel;
			// The loading scene then loads the race.
			GameContants.currentScene = (int)GameContants.SceneNames.GamePlay;
			SceneManager.LoadScene ((int)GameContants.SceneNames.Loading);
		}
	}

	public void MoreGames(){
		SoundManager.Instance.PlaySound(0);
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Developer");
	}

	public void PrivacyPolicy(){
		SoundManager.Instance.PlaySound(0);
		Application.OpenURL("https://privacy.example/ninja-final-race");
	}

	public void RateUs(){
		SoundManager.Instance.PlaySound(0);
		Application.OpenURL(GameContants.RateUS);
	}

	public void ExistGame(){
		SoundManager.Instance.PlaySound(0);
		BackKeyPressed ();
	}

	public void BackKeyPressed(){
		SoundManager.Instance.PlaySound(0);
		// Checks run from the outermost menu inward; from the main menu the app quits, otherwise
		// it steps back one menu and runs the ad counter.
		if (mainMenu.activeSelf) {
			Application.Quit();
		} else if (modeSelection.activeSelf) {
			AdsManager.Instance.showInterstitialAdsInCounter ();
			mainMenu.SetActive (true);
			modeSelection.SetActive (false);
		} else if (levelSelectionMenu.activeSelf) {
			AdsManager.Instance.showInterstitialAdsInCounter ();
			modeSelection.SetActive (true);
			levelSelectionMenu.SetActive (false);
		}
	}
}
