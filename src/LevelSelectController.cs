/*
 * Shows level-select progress from the saved MaxLevels value and handles its buttons: back or
 * Escape plays a click and loads scene 0 after half a second, while a mission button logs an
 * analytics event and, if that level is unlocked, stores its zero-based index and loads scene 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Firebase.Analytics;

public class LevelSelectController : MonoBehaviour {

	public GameObject[] unlock_Images;
	public GameObject[] stars;
	public AudioSource buttonAudioSource;
	public AudioClip buttonClip;

	void Awake(){ 
		GlobalInfo.MainGameInfo.maxLevelIndex = PlayerPrefs.GetInt("MaxLevels");
		GlobalInfo.MainGameInfo.maxLevelIndex = Mathf.Clamp(GlobalInfo.MainGameInfo.maxLevelIndex,0,14);
		for(int i=0;i<GlobalInfo.MainGameInfo.maxLevelIndex;i++)
		{
			stars[i].SetActive(true);
		}
		for(int i=0;i<GlobalInfo.MainGameInfo.maxLevelIndex+1;i++)
		{
			unlock_Images[i].SetActive (false);
		}

		// With maxLevelIndex 3, stars 0–2 show and images 0–3 are hidden, then this loop shows
		// images 3–14 again, greying 4–14, so image 3 stays full colour as the next playable
		// level.
		for(int i=GlobalInfo.MainGameInfo.maxLevelIndex; i<15;i++)
		{
			unlock_Images[i].SetActive (true);
			if(i!=GlobalInfo.MainGameInfo.maxLevelIndex)
				unlock_Images[i].GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f);
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			OnMainMenuBackButtonPressed();
		}
	}	

	public void OnMainMenuBackButtonPressed(){
		StartCoroutine (Delay ());
	}

	IEnumerator Delay () { 
		buttonAudioSource.PlayOneShot (buttonClip);
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel (0);

	}

	public void OnMissionButtonPressed(string args){
		buttonAudioSource.PlayOneShot (buttonClip);
		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventJoinGroup, FirebaseAnalytics.ParameterGroupId, "Level"+args+"Started");

		int value = int.Parse (args);
		if (GlobalInfo.MainGameInfo.maxLevelIndex < (value-1)) {
			return;
		}
		GlobalInfo.MainGameInfo.currentMission = (value-1);
		Application.LoadLevel (2);
	}
}
