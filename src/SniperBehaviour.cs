using UnityEngine;
using GlobalInfo;

/// <summary>
/// The player's rifle, on the object GameManager calls mainPlayer: it fires along its camera's
/// view, toggles the camera's zoom, takes the enemies' hits and turns with the touch drag that
/// GameManager turns into scr_horSpeed and scr_verSpeed.
/// </summary>
public class SniperBehaviour : MonoBehaviour {

	public Camera sniperCamera;
	public float damage = 2f;
	public float normalFov = 60f;
	public float zoomFov = 15f;
	// Degrees turned per frame for a speed of 1.
	public float turnRate = 10f;
	// Health lost on the 0-100 scale for each enemy hit.
	public float hitDamage = 2f;
	private bool zoomed;

	// Update is called once per frame
	void Update () {
		if (MainGameInfo.pauseFlag) {
			return;
		}
		// Yaw turns around the world's up axis and pitch around the rifle's own right axis, so the
		// view never rolls.
		transform.rotation = Quaternion.AngleAxis (MainGameInfo.scr_horSpeed * turnRate, Vector3.up) * transform.rotation
			* Quaternion.AngleAxis (-MainGameInfo.scr_verSpeed * turnRate, Vector3.right);
	}

	void OnShoot(){
		if (MainGameInfo.currentBulletCount <= 0) {
			return;
		}
		MainGameInfo.currentBulletCount--;
		// AIManager wakes its enemies on this flag.
		MainGameInfo.isFired = true;
		RaycastHit hit;
		if (Physics.Raycast (sniperCamera.transform.position, sniperCamera.transform.forward, out hit)) {
			hit.collider.gameObject.SendMessageUpwards ("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
			hit.collider.gameObject.SendMessageUpwards ("OnTargetHit", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnZoom(){
		zoomed = !zoomed;
		sniperCamera.fieldOfView = zoomed ? zoomFov : normalFov;
	}

	void OnDamage(){
		MainGameInfo.health -= hitDamage;
	}
}
