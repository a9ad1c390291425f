/*
 * Runs the race screen. It shows the objective dialog on start, counts down 3-2-1-Go once that
 * dialog is dismissed, and then releases the opponents. Each show method goes through
 * showDialogWithDelay, which slows time during the delay and then opens one dialog on the shared
 * dialogPanel. Update watches the player's controller for a crash, while FinishLineController and
 * CutSceneController call in to open the complete, failed and objective dialogs. Completing a
 * level can also unlock the next one, award coins and save both to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Owns the race-screen dialogs, countdown and game state; every show method sets the Pause
/// state (not racing) and HideObjectiveDialog or gameResumed set it back to GamePlay.
/// </summary>
public class HUD : MonoBehaviour {
	public enum Dialogs {Objective,Paused,Failed,Complete,RateUs};
	public Dialogs currentDialog;
	public GameObject dialogPanel;
	public GameObject levelCompleteDialog;
	public GameObject levelFailedDialog;
	public GameObject levelPausedDialog;
	public GameObject levelObjectiveDialog;
	public GameObject rateUSDialog;
	public GameObject startCounterDialog;
	public Text objectiveTxt;
	public Text rateUsTxt;
	public Text startCouterTxt;
	public GameObject[] userControls;

	public GameObject nextBtn;
	public GameObject skipBtn;

	private MyCycleController mCycleController;

	/// <summary>
	/// Per-hero tint components indexed by GameContants.currentHero; for example, hero 1 gives
	/// Color(1, 0, 0).
	/// </summary>
	private float[] colorR=new float[GameContants.Total_Characters]{1,1,0,1,1};
	private float[] colorG=new float[GameContants.Total_Characters]{1,0,0,1,0.3098039f};
	private float[] colorB=new float[GameContants.Total_Characters]{1,0,1,0,0};
	void Awake()
	{
		// A scene can be loaded from a dialog while time is slowed, so the scale is reset here.
		Time.timeScale = 1.0f;
		GameContants.opponentCounter=0;
		HideAndShowUserControls(true);
	}
	// Use this for initialization
	void Start () {
		Time.timeScale = 1.0f;
		SoundManager.Instance.PlayMusic (1);

		showLevelObjectiveDialogWithDelay (0.25f);
		nextBtn.SetActive (true);
		skipBtn.SetActive (false);
		// Update reads isCrashed through this reference every frame; Start always runs before the
		// first Update.
		mCycleController = GetComponent<MyCycleController> ();
		
		// Tints each child Image of the first user control, so every child there needs an Image
		// component.
		for (int i = 0; i < userControls [0].transform.childCount; i++) {
			userControls [0].transform.GetChild (i).GetComponent<Image> ().color = new Color (colorR [GameContants.currentHero], colorG [GameContants.currentHero], colorB [GameContants.currentHero]);
		}
	}

	void Update(){
		// Runs every frame while crashed, but the Pause state set by the first call stops repeated
		// fail dialogs.
		if (mCycleController.isCrashed) {
			if(GameContants.currentGameState==(int)GameContants.GameStates.GamePlay){
				showLevelFailedDialogWithDelay(0.1f);
			}
		}
	}

	void HideAndShowUserControls(bool isShowing){
		foreach(GameObject mController in userControls)
		{
			mController.SetActive(isShowing);
		}
	}

	public void showLevelObjectiveDialogWithDelay(float delay){
		GameContants.currentGameState = (int)GameContants.GameStates.Pause;
		StartCoroutine (showDialogWithDelay(delay,Dialogs.Objective));
	}

	public void showLevelPausedDialogWithDelay(float delay){
		SoundManager.Instance.PlaySound(0);
		AdsManager.Instance.showInterstitialAdsInCounter ();
		GameContants.currentGameState = (int)GameContants.GameStates.Pause;
		StartCoroutine (showDialogWithDelay(delay,Dialogs.Paused));
	}

	public void showLevelFailedDialogWithDelay(float delay){
		AdsManager.Instance.showInterstitialAdsInCounter ();
		GameContants.currentGameState = (int)GameContants.GameStates.Pause;
		StartCoroutine (showDialogWithDelay(delay,Dialogs.Failed));
	}

	public void showLevelCompleteDialogWithDelay(float delay){
		AdsManager.Instance.showInterstitialAdsInCounter ();
		GameContants.currentGameState = (int)GameContants.GameStates.Pause;
		StartCoroutine (showDialogWithDelay(delay,Dialogs.Complete));
	}

	public void showLevelRateUsDialogWithDelay(float delay){
		GameContants.currentGameState = (int)GameContants.GameStates.Pause;
		StartCoroutine (showDialogWithDelay(delay,Dialogs.RateUs));
	}

	IEnumerator showDialogWithDelay(float delay, Dialogs ID){
		HideAndShowUserControls(false);
		// WaitForSeconds counts scaled time, so at 0.2 a delay of 0.25 lasts 1.25 real seconds.
		Time.timeScale = 0.2f;
		yield return new WaitForSeconds (delay);
		Time.timeScale = 1.0f;
		dialogPanel.SetActive (true);
		switch (ID) {
			case Dialogs.Objective:{
									showLevelObjectiveDialog ();
									break;
									}
			case Dialogs.Paused:{
									// A near-zero scale all but freezes the race behind the pause
									// dialog; gameResumed restores 1.
									Time.timeScale = 0.001f;
									showLevelPausedDialog ();
									break;			
								}
			case Dialogs.Failed:{
									showLevelFailedDialog ();
									break;
								}
			case Dialogs.Complete:{
									showLevelCompleteDialog ();
									break;
								}
			case Dialogs.RateUs:{
									showLevelRateUsDialog ();
									break;
								}
		}
	}

	public void showLevelObjectiveDialog(){
		SoundManager.Instance.PlayMusic (1);
		levelFailedDialog.SetActive (false);
		levelCompleteDialog.SetActive (false);
		levelPausedDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		HideAndShowUserControls(false);
		// objectivesText is indexed by level, one entry per level.
		objectiveTxt.text = GameContants.objectivesText [GameContants.currentLevel];
		levelObjectiveDialog.SetActive (true);
	}

	public void HideObjectiveDialog(){
		SoundManager.Instance.PlaySound(0);
		startCounterDialog.SetActive(true);
		HideAndShowUserControls(true);
		levelFailedDialog.SetActive (false);
		levelCompleteDialog.SetActive (false);
		levelPausedDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		levelObjectiveDialog.SetActive (false);
		dialogPanel.SetActive (false);
		// Racing state starts here, before the countdown, so a crash during the countdown already
		// opens the failed dialog through Update.
		GameContants.currentGameState = (int)GameContants.GameStates.GamePlay;
		StartCoroutine (StartCountDownCounter ());
	}

	IEnumerator StartCountDownCounter(){
		// Shows 3, 2 and 1 for 1.5 seconds each, then "Go!" for 1.5 more, which is six seconds of
		// game time before opponents move.
		int counter=3;
		do {
			startCouterTxt.text = counter.ToString ();
			startCouterTxt.GetComponent<Animator>().enabled=true;
			yield return new WaitForSeconds(1.5f);
			counter--;
		} while(counter>0);
		startCouterTxt.text = "Go!";
		yield return new WaitForSeconds(1.5f);
		startCounterDialog.SetActive(false);
		MyCycleController[] mControllers = FindObjectsOfType<MyCycleController> ();
		for (int i=0;i<mControllers.Length;i++) {
			// Opponents follow their splines only once their splineMove is enabled here; the
			// player's controller is skipped.
			if(!mControllers[i].isPlayerController)
			{
				mControllers[i].GetComponent<SWS.splineMove>().enabled=true;
			}
		}
	}

	public void showLevelPausedDialog(){
		levelFailedDialog.SetActive (false);
		levelCompleteDialog.SetActive (false);
		levelObjectiveDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		levelPausedDialog.SetActive (true);
	}

	public void showLevelFailedDialog(){
		SoundManager.Instance.PlaySound (1);
		levelPausedDialog.SetActive (false);
		levelCompleteDialog.SetActive (false);
		levelObjectiveDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		// Counts failures across retries; PlayLevel and showNextLevel reset it to 0.
		GameContants.levelFailCounter++;
		levelFailedDialog.SetActive (true);
	}

	public void showLevelCompleteDialog(){
		SoundManager.Instance.PlaySound (2);
		DestroyExtraAssets ();
		levelPausedDialog.SetActive (false);
		levelFailedDialog.SetActive (false);
		levelObjectiveDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		nextBtn.SetActive (true);
		// Only finishing the highest unlocked level unlocks another, and never past level 9, the
		// last of the ten. For example, with UnlockedLevel 3, completing level 3 gives 4 and 500
		// coins, while replaying level 1 changes nothing.
		if (GameContants.currentLevel >= GameContants.UnlockedLevel && GameContants.currentLevel<9) {
			GameContants.UnlockedLevel++;
			GameContants.coinsInHand+=500;
			PlayerPrefs.SetInt (GameContants.PlayPrefNames.COINS_IN_HAND.ToString (), GameContants.coinsInHand);
			PlayerPrefs.SetInt (GameContants.PlayPrefNames.UNLOCK_LEVEL.ToString (), GameContants.UnlockedLevel);
			PlayerPrefs.Save();
		}
		levelCompleteDialog.SetActive (true);
		// After level 2 the rate dialog opens on top of the complete dialog.
		if (GameContants.currentLevel == 2) {
			showLevelRateUsDialog();
		}
	}

	public void showLevelRateUsDialog(){
		rateUsTxt.text=GameContants.rateUsText;
		rateUSDialog.SetActive(true);
	}

	/// <summary>
	/// Undoes both the pause time scale and the Pause state, then closes every dialog.
	/// </summary>
	public void gameResumed(){
		Time.timeScale = 1.0f;
		SoundManager.Instance.PlaySound(0);
		HideAndShowUserControls(true);
		GameContants.currentGameState = (int)GameContants.GameStates.GamePlay;
		levelPausedDialog.SetActive (false);
		levelFailedDialog.SetActive (false);
		levelObjectiveDialog.SetActive (false);
		rateUSDialog.SetActive (false);
		levelCompleteDialog.SetActive (false);
		dialogPanel.SetActive (false);
	}

	public void gameRestart(){
		SoundManager.Instance.PlaySound(0);
		GameContants.opponentCounter = 0;
		DestroyExtraAssets ();
		// The loading scene then loads currentScene; it is left unchanged here
		// so the same level reloads.
		SceneManager.LoadScene ((int)GameContants.SceneNames.Loading);
	}

	void DestroyExtraAssets(){
		
	}

	public void showHomeScreen(){
		SoundManager.Instance.PlaySound(0);
		GameContants.opponentCounter = 0;
		DestroyExtraAssets ();
		// Loading reads currentScene, so it is set before the loading scene opens.
		GameContants.currentScene = (int)GameContants.SceneNames.MainMenu;
		SceneManager.LoadScene ((int)GameContants.SceneNames.Loading);
	}

	public void showNextLevel(){
		SoundManager.Instance.PlaySound(0);
		GameContants.opponentCounter = 0;
		// While skipBtn is visible, Next shows the complete dialog instead of leaving the level.
		if (skipBtn.activeSelf) {
			skipBtn.SetActive (false);
			showLevelCompleteDialog();
		} else {
			DestroyExtraAssets ();
			GameContants.levelFailCounter = 0;
			GameContants.currentScene = (int)GameContants.SceneNames.MainMenu;
			// Makes MainMenus open its level selection child instead of the main menu.
			GameContants.isLevelSelectionMenu = true;
			SceneManager.LoadScene ((int)GameContants.SceneNames.Loading);
		}
	}

	public void CloseCurrentDialog(GameObject currentDialog){
		SoundManager.Instance.PlaySound(0);
		currentDialog.SetActive (false);
	}

	public void RateUs(GameObject currentDialog){
		SoundManager.Instance.PlaySound(0);
		CloseCurrentDialog (currentDialog);
		Application.OpenURL (GameContants.RateUS);
	}

	public void ToggleCameraState(){
		SoundManager.Instance.PlaySound(0);
	}
}
