/*
 * Reacts to an AIPlayer-tagged collider entering this trigger, branching on GlobalInfo's current
 * mission: mission 1 hides this object and messages the entering object, mission 2 messages the
 * parent.
 */
using UnityEngine;

public class CheckBombTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider col){
		if (GlobalInfo.MainGameInfo.currentMission == 1) {
			if(col.gameObject.CompareTag ("AIPlayer")){
				// Deactivating this object first means it gets no further trigger events until it
				// is re-enabled.
				this.transform.gameObject.SetActive(false);
				col.gameObject.SendMessage("OnBombCapture", SendMessageOptions.DontRequireReceiver);
			}
		}
		else if(GlobalInfo.MainGameInfo.currentMission == 2)
		{
			if(col.gameObject.CompareTag("AIPlayer")){
				transform.parent.gameObject.SendMessage("OnMarineArrived", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
