// Stand-in for the touch-input asset's TouchController: GetAxis returns the touch drag on that axis,
// which the host holds in Input's axes ("Mouse X", "Mouse Y").
using UnityEngine;

public class TouchController : MonoBehaviour
{
	public float GetAxis(string axisName) => Input.GetAxis(axisName);
}
