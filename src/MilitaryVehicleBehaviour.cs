/*
 * Drives a vehicle along a chain of waypoints with a NavMeshAgent and spins its wheels while it
 * moves. After a four-second stop at the last waypoint it sends the vehicle on to a target. It
 * halts while the shared pause flag is set and stops for good once the level is complete.
 */
using UnityEngine;
using System.Collections;

public class MilitaryVehicleBehaviour : MonoBehaviour
{
    AudioSource audioSource;
    public Transform[] waypoints;
    public Transform[] wheels;
    public Transform target;
    bool isMoving;
    bool lastMoving;
    UnityEngine.AI.NavMeshAgent navAgent;
    public float rotSpd;
    int currentIndex;

    void Start()
    {
        navAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        navAgent.SetDestination(waypoints[currentIndex].position);
        isMoving = true;
        if (GetComponent<AudioSource>() != null)
        {
            audioSource = GetComponent<AudioSource>();
        }
    }
    void Update()
    {
        if (GlobalInfo.MainGameInfo.pauseFlag)
        {
            if (audioSource != null)
            {
                audioSource.enabled = false;
            }
            navAgent.speed = 0;
            return;
        }
        if (audioSource != null && audioSource.enabled == false)
        {
            audioSource.enabled = true;
        }
        // Speed is rewritten on every unpaused frame, undoing the zero set while paused.
        navAgent.speed = 30;
        if (isMoving == true)
        {
            foreach (Transform tr in wheels)
            {
                tr.RotateAroundLocal(Vector3.right, Time.deltaTime * rotSpd);
            }
            CheckDistance();
        }
        // Keeps the wheels turning on the final leg to the target, after isMoving has been
        // cleared.
        if (navAgent.enabled == true && lastMoving == true)
        {
            foreach (Transform tr in wheels)
            {
                tr.RotateAroundLocal(Vector3.right, Time.deltaTime * rotSpd);
            }
        }
        if (GlobalInfo.MainGameInfo.levelCompleteFlag == true)
        {
            navAgent.enabled = false;
            isMoving = false;
        }
    }
    void CheckDistance()
    {
        if (Vector3.Distance(transform.position, waypoints[currentIndex].position) < 5f)
        {
            currentIndex++;

            // Past the last waypoint the index is held at the final one, e.g. with 3 waypoints
            // index 3 becomes 2, so the SetDestination below repeats that waypoint instead of
            // reading out of range.
            if (currentIndex >= waypoints.Length)
            {
                currentIndex = waypoints.Length - 1;
                isMoving = false;
                StartCoroutine(MoveTruck());
            }
            if (navAgent.enabled == true)
            {
                navAgent.SetDestination(waypoints[currentIndex].position);
            }
        }
    }
    IEnumerator MoveTruck()
    {
        yield return new WaitForSeconds(4f);
        // Skipped when the level was completed during the wait.
        if (!GlobalInfo.MainGameInfo.levelCompleteFlag)
        {
            lastMoving = true;
            navAgent.SetDestination(target.position);
        }
    }
}
