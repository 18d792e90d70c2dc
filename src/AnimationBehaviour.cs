using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the Animator by setting flags, then clears them after a timed delay; while a timed action
/// runs, isAction blocks walk, run, pickup and trigger.
/// </summary>
public class AnimationBehaviour : MonoBehaviour {

	private Animator animator;
	private bool isAction = false;
	/// <summary>
	/// Selects which flag ActionDelay acts on; each run takes it when it starts. -1 matches no case.
	/// </summary>
	private int state = -1;
	
	private void Awake(){
		animator = this.GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	public void OnWalk(){
		if (isAction) {
			return;
		}
		animator.SetFloat ("Speed", 10);
	}

	public void OnReload(){
		state = 8;
		animator.SetBool ("ReloadTrigger", true);
		StartCoroutine (ActionDelay (0.5f));
	}

	public void OnRun(){
		if (isAction) {
			return;
		}
		animator.SetBool ("IsRunFromWalk", true);
	}

	public void OnPickUp(){
		if (isAction) {
			return;
		}
		state = 3;
		animator.SetBool ("IsPickup", true);
		StartCoroutine (ActionDelay (1.5f));
	}

	public void OnTriggered(){
		if (isAction) {
			return;
		}
		state = 6;
		animator.SetBool ("IsTriggered", true);
		StartCoroutine (ActionDelay (2.0f));
	}

	public void OnIdle(){
	}

	public void OnDeath(){
		animator.SetBool ("IsDead", true);
		state = 7;
		StartCoroutine (ActionDelay (0.5f));
	}

	/// <summary>
	/// The state is taken when the action starts, so a later call that sets state does not change
	/// which flag this run clears.
	/// </summary>
	private IEnumerator ActionDelay(float delay){
		int action = state;
		isAction = true;
		yield return new WaitForSeconds(delay);

		switch (action) {
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			animator.SetBool ("IsPickup", false);	
			break;
		case 4:
			break;
		case 5:
			break;
		case 6:
			animator.SetBool ("IsTriggered", false);	
			break;
		case 7:
			animator.SetBool ("IsDead", true);	
			break;
		case 8:
			animator.SetBool ("ReloadTrigger", false);	
			break;
		}

		// Cleared without checking for overlap, so an earlier, shorter delay can unblock input
		// while a longer action still plays.
		isAction = false;
		
	}
}
