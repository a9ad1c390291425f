using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Turns UI button events into riding inputs that the bike logic reads from its public fields, and
/// activates the rider model for this player or opponent.
/// </summary>
public class MyCycleController : MonoBehaviour 
{
	//creating class variables so we could use in different class as well...
	public bool		isMenuPlayer, isPlayerController;
	public float	Vertical,
					Horizontal,
					VerticalMassShift,
					HorizontalMassShift,
					speed;
	public bool 	ESPMode,
					rearBrakeOn,
					restartBike,
					fullRestartBike,
					reverse,
					isCrashed;

	//used to stop the player from going front to rear on simple brake button 
	private bool isSimpleBrakePressed;
				
	public bool 	isStuntBunnyHope,
					isStuntBackFlip360,
					isStuntTurnLeft180,
					isStuntBunnyShiftRight,
					isStuntHoldForOneSecond,
					isStuntManual;

	public Text speedTxt;
	public GameObject bicCycleCode;
	public Transform mPlayers;

//--------------------------------------------------------------------------
// BASIC FUNCTIONS

	void Awake() {
		//set all variables

		speed = 0f;
		Vertical = 0f;
		Horizontal = 0f;
		VerticalMassShift = 0f;
		HorizontalMassShift = 0f;
		ESPMode = false;
		rearBrakeOn = false;
		restartBike = false;
		fullRestartBike = false;
		reverse = false;
		isCrashed = false;
		isSimpleBrakePressed = false;
		
		//disable the character and enable character of an object
		if (isPlayerController) {
			// The player takes the currentHero child, and its second child is handed to the bike
			// as the stunt pedal link.
			mPlayers.GetChild (GameContants.currentHero).gameObject.SetActive (true);
			bicCycleCode.SendMessage ("setLinkToStuntPedal", mPlayers.GetChild (GameContants.currentHero).GetChild (1).gameObject);
		}
		else {
			//if we count same opponent then by pass it
			if (GameContants.opponentCounter == GameContants.currentHero)
				GameContants.opponentCounter++;

			// An opponent skips the hero's index so it never shares the player's model. The
			// post-increment on the next line moves on to the index for the next opponent, so the
			// counter must stay below mPlayers.childCount.
			mPlayers.GetChild (GameContants.opponentCounter).gameObject.SetActive (true);
			bicCycleCode.SendMessage ("setLinkToStuntPedal", mPlayers.GetChild (GameContants.opponentCounter++).GetChild (1).gameObject);
		}
	}
	
	public void AccelerationUp() {
		Vertical = 0f;
	}
	
	public void AccelerationDown(float val) {
		Vertical = val;
	}
	
	public void BrakeUp() {
		rearBrakeOn = false;
		reverse = false;
		isSimpleBrakePressed = false;
		
		AccelerationUp();	// Because we still need to remove acceleration
	}
	
	public void BrakeDown() {
		rearBrakeOn = true;
	}
	
	public void RightUp() {
		Horizontal = 0f;
	}
	
	public void RightDown(float val) {
		Horizontal = val;
	}
	
	public void LeftUp() {
		Horizontal = 0f;
	}
	
	public void LeftDown(float val) {
		Horizontal = val;
	}

	void Update() {
		//once crashed don't do anything...
		if (isCrashed)
			return;

		//at the time of reverse below condition will work
		if (rearBrakeOn && speed <= 0f && !isSimpleBrakePressed) {
			rearBrakeOn = false;
			reverse = true;
			Vertical = 1;
		}
	}
	
	public void OnlyBrakePressed () {
		isSimpleBrakePressed = true;
		rearBrakeOn = true;
	}
	
	/// <summary>
	/// This only clears restartBike; the button stays disabled until the coroutine re-enables it.
	/// </summary>
	public void ResetUp(Image resetBtn) {
		restartBike = false;
	}
	
	IEnumerator ResetTheBicycleStatus (Image resetBtn) {
		//set two second time gap
		yield return new WaitForSeconds (2);
		restartBike = false;
		resetBtn.raycastTarget = true;
	}
	
	/// <summary>
	/// Disables the button during the two-second reset so repeated taps cannot start overlapping
	/// coroutines. The coroutine then clears restartBike and turns the button back on.
	/// </summary>
	public void ResetDown(Image resetBtn) {
		resetBtn.raycastTarget = false;
		restartBike = true;
		
		StartCoroutine(ResetTheBicycleStatus(resetBtn));
	}

//--------------------------------------------------------------------------
// END OF BASIC FUNCTIONS
	
//--------------------------------------------------------------------------
// STUNTS BUTTONS RELATED FUNCTIONS
	
	// STUNT BUTTON - CODE
	public void StuntBunnyHope() {
		isStuntBunnyHope = true;
	}
	
	public void StuntBackFlip360() {
		isStuntBackFlip360 = true;
	}
	public void StuntTurnLeft180() {
		isStuntTurnLeft180 = true;
	}
	public void StuntBunnyShiftRight() {
		isStuntBunnyShiftRight = true;
	}
	public void StuntHoldForOneSecond() {
		isStuntHoldForOneSecond = true;
	}
	public void StuntManual() {
		isStuntManual = true;
	}
	
//--------------------------------------------------------------------------
// END OF STUNTS FUNCTIONS

}
