/*
 * Raises a target when OnTargetAction is called and lowers it when OnTargetHit is called or ten
 * seconds pass without a hit. Update applies both changes on the next unpaused frame. Lowering
 * disables this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetBehaviour : MonoBehaviour
{
    private bool isHit = false;
    private bool startFlag = false;
    private bool endFlag = false;

    public Transform target;
    public Transform arrow;



    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // While paused, raised flags stay set and take effect on the first unpaused frame.
        if (GlobalInfo.MainGameInfo.pauseFlag)
        {
            return;
        }


        if (startFlag)
        {
            arrow.gameObject.SetActive(true);
            target.Rotate(new Vector3(0, 90, 0));
            target.GetComponent<BoxCollider>().enabled = true;
            startFlag = false;
            StartCoroutine(OnBackToOrigin());
        }

        if (endFlag)
        {
            arrow.gameObject.SetActive(false);
            // Reverses the earlier +90 degree turn, restoring the starting orientation.
            target.Rotate(new Vector3(0, -90, 0));
            target.GetComponent<BoxCollider>().enabled = false;
            endFlag = false;
            this.enabled = false;
        }
    }

    public void OnTargetHit()
    {
        endFlag = true;
        isHit = true;
        GlobalInfo.MainGameInfo.killedNumber++;
    }

    public void OnTargetAction()
    {
        startFlag = true;
    }

    private IEnumerator OnBackToOrigin()
    {
        yield return new WaitForSeconds(10);
        // A target that was hit has already been lowered, so the timeout only lowers unhit
        // targets.
        if (!isHit)
        {
            endFlag = true;
        }
    }
}
