/*
 * Calls the ads counter, then loads the scene whose build index is in GameContants.currentScene,
 * blinking the mStart text every frame until the load completes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
	public Text mStart;
	int count;
	void Start () {
		AdsManager.Instance.showInterstitialAdsInCounter ();
		StartCoroutine (LevelCoroutine (GameContants.currentScene));
	}

	IEnumerator LevelCoroutine (int sceneID){
		AsyncOperation async = SceneManager.LoadSceneAsync(sceneID);
		// With activation allowed, the new scene replaces this one as soon as it is ready, which
		// ends the loop.
		async.allowSceneActivation = true;
		// Wait until the asynchronous scene fully loads
		while (!async.isDone){
			mStart.enabled = !mStart.enabled;
			yield return null;
		}
	}
}
