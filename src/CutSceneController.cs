/*
 * Plays a per-level intro before the race. After a two-second wait it either runs the level's
 * cut-scene animation or goes straight to the HUD objective dialog. While the animation runs, each
 * showNextCutSceneText call types the next line of that level's text into a dialog and schedules
 * the dialog to hide again. Skipping sets a flag, so the next hide to finish hands control to the
 * HUD objective dialog and deactivates this object. currentTextID is the only position kept
 * between calls, and Start sets it to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CutSceneController : MonoBehaviour {
	public HUD mHUD;
	public GameObject[] otherControls;
	public GameObject[] cutScenes=new GameObject[GameContants.Total_Levels];
	public GameObject cutSceneDialog;
	public GameObject skipBtn;
	public Text cutSceneTxt;

	/// <summary>
	/// Column index into cutSceneTexts for the current level; Start resets it and
	/// showNextCutSceneText advances it after each use.
	/// </summary>
	private int currentTextID;

	private bool isCutSceneSkiped;

	/// <summary>
	/// Holds one row per level and four lines per row; unused slots are empty strings, which type
	/// nothing after the one-second pause.
	/// </summary>
	private string[,] cutSceneTexts = new string[GameContants.Total_Levels, 4]{ { "The king kidnapped the princess of persia with the help of army!", "If you want to go inside the castle then kill all of them!", "Now, your mission is to escape the princess from king!",string.Empty}, //0
														 { "The castle gate will be unlocked from inside. So, you find the way to go inside!", "Use wooden box help you to go inside the castle!", "To cross the barrier of fear and go inside the castle. Best of Luck!",string.Empty }, //1
														 { "Finally you reached inside the castle, you are on the track!","Kill the guards and save your companion!","First you face the Captain guard because he has the key for lockup!", string.Empty},//2
														 { "Congratulations! Your companion will help you in next task!", "Go inside the building and collects the Declaration of Independence!",string.Empty,string.Empty },//3
														 { "Now, you are under attak of enemies, be ready for a fight!", "They are surrounding around the building.",string.Empty,string.Empty },//4
														 { "Finally you clear the ground area. Now, your next mission is ready for you.", "Takeout all the guards and go inside the Royal area.",string.Empty,string.Empty },//5
														 { "Now you are in Royal area, becareful from enemies!","He has the keys of Royal presioners, kill and got the key!","Priest is waiting for your help!", string.Empty},//6	
														 { "The Priest is comming with you but he can not support you in fighting!","This is secret room of castle!",string.Empty, string.Empty},//7
														 { "The Priest and your friend stay here to protect the Treasure Chest!","He is the Royal Captain guard, kill him to get access of King!",string.Empty, string.Empty},//8
														 { "Its time to say - Do or Die!",string.Empty, string.Empty, string.Empty}//9
												};
	// Use this for initialization
	void Start () {
		SoundManager.Instance.PlayMusic(2);
		currentTextID = 0;
		StartCoroutine (StartCutScene ());
	}

	IEnumerator StartCutScene(){
		yield return new WaitForSeconds (2.0f);
		skipBtn.SetActive (true);
		// A null slot in cutScenes means the level has no cut scene, so the race controls come
		// back at once.
		if (cutScenes [GameContants.currentLevel] != null) {
			HideAndShowOtherControls(false);
			GetComponent<Animator> ().enabled = true;
			// The Animator parameter name is built from the level number, so level 3 sets
			// "isLevel3".
			GetComponent<Animator> ().SetBool ("isLevel" + GameContants.currentLevel, true);
		} else {
			HideAndShowOtherControls(true);
			mHUD.showLevelObjectiveDialogWithDelay (0.01f);
		}
	}

	void ShowCutSceneDialog(float hideDelay){
		cutSceneDialog.GetComponent<Animator> ().enabled = true;
		cutSceneDialog.SetActive (true);
		StartCoroutine (HideCutSceneDialog (hideDelay));
	}

	IEnumerator HideCutSceneDialog(float delay){
		yield return new WaitForSeconds (delay);
		cutSceneDialog.GetComponent<Animator> ().enabled = false;
		cutSceneDialog.SetActive (false);
		cutSceneDialog.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, 0);
		yield return new WaitForSeconds (0.1f);
		cutSceneDialog.SetActive (false);
		// Deactivating this object also stops its other running coroutines, so only the first hide
		// that finishes after a skip opens the objective dialog.
		if(isCutSceneSkiped){
			mHUD.showLevelObjectiveDialogWithDelay(0.1f);
			gameObject.SetActive(false);
		}

	}

	void HideAndShowOtherControls(bool isShowing){
		if (otherControls != null && otherControls.Length > 0) {
			foreach(GameObject mController in otherControls)
			{
				mController.SetActive(isShowing);
			}
		}
	}

	public void showNextCutSceneText(float hideDelay){
		// Indexes [level, currentTextID]; each level has four columns, so a fifth call within one
		// level is out of range.
		StartCoroutine (StartTextAnimation (cutSceneTexts [GameContants.currentLevel,currentTextID]));
		ShowCutSceneDialog (hideDelay);
		currentTextID++;
	}

	public void SkipCutScene(){
		// HideCutSceneDialog reads this flag, so the 0.1-second hide started below is what ends
		// the cut scene.
		isCutSceneSkiped = true;
		skipBtn.SetActive (false);
		SoundManager.Instance.PlaySound(0);
		cutSceneDialog.GetComponent<Animator> ().enabled = false;
		StartCoroutine (HideCutSceneDialog (0.1f));
	}

	IEnumerator StartTextAnimation(string str){
		cutSceneTxt.text = string.Empty;
		yield return new WaitForSeconds (1.0f);
		// Characters appear one every 0.05 seconds after a one-second pause, so a 40-character
		// line finishes about 3 seconds after the call.
		for (int i = 0; i < str.Length; i++) {
			SoundManager.Instance.PlaySound(5);
			cutSceneTxt.text += str [i];
			yield return new WaitForSeconds (0.05f);
		}
	}
}
