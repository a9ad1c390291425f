/*
 * Slides a UI dialog in from a random side each time it is enabled; exitAnimation slides it out to
 * a random side and then deactivates it.
 */
using UnityEngine;
using System;

public class DialogAnimation : MonoBehaviour {
	void OnEnable(){
		playAnimation ();
	}

	void playAnimation(){
		// Range excludes 10000, so values 1 to 9999 mod 4 give 0 to 3; 0 falls to the final else,
		// as in exitAnimation.
		int animationID = UnityEngine.Random.Range (1, 10000) % 4;
		// Resetting to the centre first makes the centre the end point that MoveFrom slides
		// toward.
		gameObject.GetComponent<RectTransform>().localPosition=new Vector3(0,0,0);
		if (animationID == 1) {
			iTween.MoveFrom (gameObject, iTween.Hash ("x", 0f, "time", 2.0f));
		}else if(animationID==2){
			iTween.MoveFrom (gameObject, iTween.Hash ("y", 0f, "time", 2.0f));
		}
		else if(animationID==3){
			iTween.MoveFrom (gameObject, iTween.Hash ("y", Screen.height, "time", 2.0f));
		}
		else{
			iTween.MoveFrom (gameObject, iTween.Hash ("x", Screen.width, "time", 2.0f));
		}
	}

	public void exitAnimation(){
		int animationID = UnityEngine.Random.Range (1, 10000) % 4;
		if (animationID == 1) {
			// Each target is twice the screen size away, well past the edge; iTween calls
			// hideObject on this object when the 1.25-second move ends.
			iTween.MoveTo (gameObject, iTween.Hash ("x", (Screen.width)*2, "time", 1.25f, "oncomplete", "hideObject"));
		}else if(animationID==2){
			iTween.MoveTo (gameObject, iTween.Hash ("y", -(Screen.height)*2, "time", 1.25f, "oncomplete", "hideObject"));
		}
		else if(animationID==3){
			iTween.MoveTo (gameObject, iTween.Hash ("y", (Screen.height)*2, "time", 1.25f, "oncomplete", "hideObject"));
		}
		else{
			iTween.MoveTo (gameObject, iTween.Hash ("x", -(Screen.width)*2, "time", 1.25f, "oncomplete", "hideObject"));
		}
	}

	/// <summary>
	/// Deactivating here means the next SetActive(true) fires OnEnable and replays the entry slide.
	/// </summary>
	public void hideObject(){
		gameObject.SetActive(false);
	}
}
