/*
 * Moves a deer toward the object tagged "DeerDestination" and drives its Animator walk, run, idle
 * and death flags. startWalking or startRunning begins the movement, and Update steps it each
 * frame until the deer is within 2 units of the target. showDeath stops it at any point.
 */
using UnityEngine;

public class DeerController : MonoBehaviour {
	GameObject TagetToWalkOrRun;
	bool isWalk,isRun,isIdle,isTurn,isDeath,isAttack;
	Animator animator;
	bool isStartWalkOrRun;
	// Use this for initialization
	void Start () {
		isStartWalkOrRun = false;
		isWalk = false;
		isRun = false;
		isIdle = false;
		isTurn = false;
		isDeath = false;
		isAttack = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (isStartWalkOrRun)
		{
			// Moves 4 units per second along local forward before turning to face the target, so
			// each step follows the previous frame's heading.
			transform.Translate(Vector3.forward * Time.deltaTime * 4);
			transform.LookAt(TagetToWalkOrRun.transform);
			if(Vector3.Distance(TagetToWalkOrRun.transform.position,transform.position)<2.0f){
				isStartWalkOrRun=false;
				isWalk=false;
				animator = GetComponent<Animator>();
				animator.SetBool("isWalk",false);
				animator.SetBool("isRun",false);
				animator.SetBool("isIdle",true);
			}
		}
	}

	public void startWalking(){
	    isStartWalkOrRun = true;
		// If no object has this tag, the target is null and Update throws on its next frame.
		TagetToWalkOrRun = GameObject.FindGameObjectWithTag("DeerDestination");
		animator = GetComponent<Animator>();
		animator.SetBool("isWalk",true);
	}

	public void startRunning(){
		isStartWalkOrRun = true;
		TagetToWalkOrRun = GameObject.FindGameObjectWithTag("DeerDestination");
		animator = GetComponent<Animator>();
		animator.SetBool("isRun",true);
	}

	public void showDeath(){
		isStartWalkOrRun = false;
		animator = GetComponent<Animator>();
		animator.SetBool("isWalk",false);
		animator.SetBool("isRun",false);
		animator.SetBool("isIdle",false);
		animator.SetBool("isDeath",true);
	}
	
}
