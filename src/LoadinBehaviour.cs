/*
 * Resets GlobalInfo's per-level state, clamps the mission index to 0–14 and then loads scene 3
 * after a short wait.
 */
using UnityEngine;
using System.Collections;

public class LoadinBehaviour : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		// Time scale is restored before the wait, since WaitForSeconds uses scaled time and would
		// stall at zero.
		Time.timeScale = 1;
		yield return new WaitForSeconds (0.1f);
		ResetVariables ();
		GlobalInfo.MainGameInfo.currentMission = Mathf.Clamp (GlobalInfo.MainGameInfo.currentMission, 0, 14);
		Application.LoadLevel (3);
	}
		
	
	// Update is called once per frame
	void Update () {
	
	}

	private void ResetVariables(){
		GlobalInfo.MainGameInfo.enemyReachedTarget = false;
		GlobalInfo.MainGameInfo.pauseFlag = false;	
		GlobalInfo.MainGameInfo.killedNumber = 0;
		GlobalInfo.MainGameInfo.levelCompleteFlag = false;
		GlobalInfo.MainGameInfo.levelFailFlag = false;
		GlobalInfo.MainGameInfo.health = 100;
		GlobalInfo.MainGameInfo.isFired = false;

	}
}
