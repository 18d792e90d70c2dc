// Stand-in for the waypoint mover asset's hoMove: walks its object from waypoint to waypoint, round
// and round, at speed, until Stop() halts it.
using UnityEngine;

public class hoMove : MonoBehaviour
{
	public Transform[] waypoints = new Transform[0];
	public float speed = 2f;
	int next;
	bool stopped;

	public void Stop() => stopped = true;

	void Update()
	{
		if (stopped || waypoints.Length == 0) return;
		transform.position = Vector3.MoveTowards(transform.position, waypoints[next].position, speed * Time.deltaTime);
		if (transform.position == waypoints[next].position) next = (next + 1) % waypoints.Length;
	}
}
