/*
 * Ends the race when the player or an opponent reaches the finish trigger. The first arrival
 * brakes the cycle controller on the HUD object and shows the effects. Two seconds later it opens
 * the complete or failed dialog, unless another dialog already took the game out of GamePlay.
 */
using UnityEngine;
using System.Collections;

public class FinishLineController : MonoBehaviour {
	private HUD mHud;
	public GameObject effects;

	// Use this for initialization
	void Start () {
		if (mHud == null) 
		{
			effects.SetActive(false);
			// Looked up by tag, so the scene needs an object tagged "HUD" with a HUD component.
			mHud=GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>();
		}
	}

	void OnTriggerEnter (Collider other) 
	{
		if (other.tag == "Player") 
		{
			// Disabling the trigger makes only the first arrival count, so a later opponent cannot
			// turn a win into a loss.
			GetComponent<BoxCollider>().enabled=false;
			mHud.GetComponent<MyCycleController>().OnlyBrakePressed();
			effects.SetActive(true);
			StartCoroutine(showLevelComplete());
		}else if(other.tag=="opponent"){
			GetComponent<BoxCollider>().enabled=false;
			mHud.GetComponent<MyCycleController>().OnlyBrakePressed();
			effects.SetActive(true);
			StartCoroutine(showLevelFail());
		}
	}

	IEnumerator showLevelComplete()
	{
		yield return new WaitForSeconds (2.0f);
		// GamePlay means racing; a dialog already shown (such as a crash failure) sets Pause, so no
		// second dialog appears.
		if(GameContants.currentGameState==(int)GameContants.GameStates.GamePlay)
		{
			mHud.showLevelCompleteDialogWithDelay(0.25f);
		}
		effects.SetActive(false);
	}

	IEnumerator showLevelFail()
	{
		yield return new WaitForSeconds (2.0f);
		// Uses the same state check as showLevelComplete, so a crash dialog already shown is not
		// followed by a second one.
		if(GameContants.currentGameState==(int)GameContants.GameStates.GamePlay)
		{
			mHud.showLevelFailedDialogWithDelay(0.25f);
		}
		effects.SetActive(false);
	}
}
